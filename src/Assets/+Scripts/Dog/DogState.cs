/// <summary>
/// Dog state enum with only ATTACK, at 6, the value UnitState gives END.
/// </summary>
public enum DogState : int
{
    ATTACK              = 6,
}
