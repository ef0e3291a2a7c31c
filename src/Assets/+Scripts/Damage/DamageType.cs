/// <summary>
/// Damage classes as an int-backed enum, from VITALS at 0 through SPECIAL at 5.
/// </summary>
public enum DamageType : int
{
    VITALS  = 0,
    WEAK    = 1,
    NORMAL  = 2,
    HALF    = 3,
    ZERO    = 4,
    SPECIAL = 5,
}
