/// <summary>
/// Product kinds, int-backed: SOUL is 0 and RELEASE_AD is 1.
/// </summary>
public enum ProductType : int
{
    SOUL            = 0,
    RELEASE_AD      = 1,
}
