/// <summary>
/// Shared unit states numbered 0 to 6; the skill states return to IDLE.
/// </summary>
public enum UnitState : int
{
    IDLE        = 0,
    RUN         = 1,
    DAMAGE      = 2,
    DEATH       = 3,
    REVIVE      = 4,
    SUMMONED    = 5,
    END         = 6,
}
