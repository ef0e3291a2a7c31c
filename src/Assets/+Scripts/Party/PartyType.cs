/// <summary>
/// Party styles as an int-backed enum, from ATTACKER at 0 to TANK at 3.
/// </summary>
public enum PartyType : int
{
    ATTACKER    = 0,
    BALANCE     = 1,
    SPEED       = 2,
    TANK        = 3,
}
