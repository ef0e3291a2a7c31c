/// <summary>
/// Most stats come in pairs: a _PLUS value for flat addition and a _RATE value for a percentage.
/// MULTI_SHOT, EVADE_RATE_PLUS and EARTH_RESIST_PLUS have no rate partner. NONE (0) means no
/// parameter.
/// </summary>
public enum ParameterType : int
{
    NONE = 0,

    // HP +
    HP_PLUS = 1,
    // HP %
    HP_RATE = 2,

    // Attack +
    ATTACK_PLUS = 3,
    // Attack %
    ATTACK_RATE = 4,

    // Speed +
    SPEED_PLUS = 5,
    // Speed %
    SPEED_RATE = 6,

    // Attack Speed +
    ATTACK_SPEED_PLUS = 7,
    // Attack Speed %
    ATTACK_SPEED_RATE = 8,

    // Range +
    RANGE_PLUS = 9,
    // Range %
    RANGE_RATE = 10,

    // Bullet Speed +
    BULLET_SPEED_PLUS = 11,
    // Bullet Speed %
    BULLET_SPEED_RATE = 12,

    // Bullet Size +
    BULLET_SIZE_PLUS = 13,
    // Bullet Size %
    BULLET_SIZE_RATE = 14,

    // Multi Shot
    MULTI_SHOT = 15,

    // Aim Range +
    AIM_RANGE_PLUS = 16,
    // Aim Range %
    AIM_RANGE_RATE = 17,

    // Drop Rate +
    DROP_RATE_PLUS = 18,
    // Drop Rate %
    DROP_RATE_RATE = 19,

    // Near Death Up +
    NEAR_DEATH_UP_PLUS = 20,
    // Near Death Up %
    NEAR_DEATH_UP_RATE = 21,

    // Evade Rate +
    EVADE_RATE_PLUS = 22,

    // Earth Resist +
    EARTH_RESIST_PLUS = 23,

    // Dog Attack +
    DOG_ATTACK_PLUS = 24,
    // Dog Attack %
    DOG_ATTACK_RATE = 25,

    // Dog Range +
    DOG_RANGE_PLUS = 26,
    // Dog Range %
    DOG_RANGE_RATE = 27,
}
