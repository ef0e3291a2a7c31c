/// <summary>
/// Enemy states numbered 6 to 23, starting at the value UnitState gives END: normal, arrow and
/// numbered attacks, a summon, then four boss attacks from 20.
/// </summary>
public enum EnemyState : int
{
    ATTACK_NORMAL   = 6,
    ATTACK_ARROW_001= 7,
    ATTACK_ARROW_002= 8,
    ATTACK_ARROW_003= 9,
    ATTACK_003      = 10,
    ATTACK_005      = 11,
    ATTACK_008      = 12,
    ATTACK_010      = 13,
    ATTACK_014      = 14,
    ATTACK_022      = 15,
    ATTACK_026      = 16,
    ATTACK_027      = 17,
    ATTACK_028      = 18,
    SUMMON          = 19,

    BOSS_ATTACK_001 = 20,
    BOSS_ATTACK_002 = 21,
    BOSS_ATTACK_003 = 22,
    BOSS_ATTACK_004 = 23,
}
