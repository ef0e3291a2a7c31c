/// <summary>
/// Menu state that passes motion "briefing000" and 0.3f to its UnitState_Motion base.
/// </summary>
public class PlayerState_MenuMain : UnitState_Motion
{
    public PlayerState_MenuMain() : base("briefing000", 0.3f)
    {
    }
}
