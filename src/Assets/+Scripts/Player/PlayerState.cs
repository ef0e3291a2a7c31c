/// <summary>
/// Player states from 6, the value UnitState gives END: attack, skill start, eight skills, three
/// menu states.
/// </summary>
public enum PlayerState : int
{
    ATTACK          = 6,
    SKILL_START     = 7,
    SKILL_001       = 8,
    SKILL_002       = 9,
    SKILL_003       = 10,
    SKILL_004       = 11,
    SKILL_005       = 12,
    SKILL_006       = 13,
    SKILL_007       = 14,
    SKILL_008       = 15,
    MENU_MAIN       = 16,
    MENU_STATUS     = 17,
    MENU_CREDIT     = 18,
}
