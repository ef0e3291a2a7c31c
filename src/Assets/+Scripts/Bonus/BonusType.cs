/// <summary>
/// Bonus kinds, int-backed: SOUL is 0 and PORSION is 1.
/// </summary>
public enum BonusType : int
{
    SOUL    = 0,
    PORSION = 1,
}
