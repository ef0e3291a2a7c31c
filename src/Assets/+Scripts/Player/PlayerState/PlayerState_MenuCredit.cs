/// <summary>
/// Menu state that passes motion "run000" and 0.3f to its UnitState_Motion base.
/// </summary>
public class PlayerState_MenuCredit : UnitState_Motion
{
    public PlayerState_MenuCredit() : base("run000", 0.3f)
    {
    }
}
