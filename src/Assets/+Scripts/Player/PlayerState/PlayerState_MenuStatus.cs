/// <summary>
/// Menu state that passes motion "status000" and 0.3f to its UnitState_Motion base.
/// </summary>
public class PlayerState_MenuStatus : UnitState_Motion
{
    public PlayerState_MenuStatus() : base("status000", 0.3f)
    {
    }
}
