/// <summary>
/// Achievement categories as an int-backed enum with explicit values from SOUL at 0 to
/// ALL_EQUIPMENT_UNLOCK at 10.
/// </summary>
public enum AchievementType : int
{
    SOUL                = 0,
    MATERIAL            = 1,
    CLASS               = 2,
    BLADE               = 3,
    GRIP                = 4,
    MASK                = 5,
    ROBE                = 6,
    CLEAR               = 7,
    CLEAR_GOLD          = 8,
    SKILL               = 9,
    ALL_EQUIPMENT_UNLOCK = 10,
}
