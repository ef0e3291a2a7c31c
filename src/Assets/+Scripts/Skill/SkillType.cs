/// <summary>
/// Skill kinds as an int-backed enum: PASSIVE is 0 and ACTIVE is 1.
/// </summary>
public enum SkillType : int
{
    PASSIVE = 0,
    ACTIVE  = 1,
}
