/// <summary>
/// Unit groupings, int-backed: PARTY is 0, ENEMY is 1, OTHER is 2.
/// </summary>
public enum UnitKind : int
{
    PARTY   = 0,
    ENEMY   = 1,
    OTHER   = 2,
}
