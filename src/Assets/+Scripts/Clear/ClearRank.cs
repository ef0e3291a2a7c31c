/// <summary>
/// Clear ranks from NONE at 0 through BRONZE and SILVER to GOLD at 3.
/// </summary>
public enum ClearRank : int
{
    NONE    = 0,
    BRONZE  = 1,
    SILVER  = 2,
    GOLD    = 3,
}
