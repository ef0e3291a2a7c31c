/// <summary>
/// Tutorial steps as an int-backed enum, numbered 0 for START_QUESTION through 12 for LAST.
/// </summary>
public enum TutorialID : int
{
    START_QUESTION  = 0,
    MAIN_001        = 1,
    STAGE_SELECT    = 2,
    BATTLE          = 3,
    MAIN_002        = 4,
    STATUS          = 5,
    MAIN_003        = 6,
    SKILL           = 7,
    MAIN_004        = 8,
    FIRST           = 9,
    CLASS           = 10,
    SKILL_ACTIVE    = 11,
    LAST            = 12,
}
