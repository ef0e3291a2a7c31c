/// <summary>
/// Interface for attack sources: an attack value, an earth flag and a GetInvinsible float.
/// </summary>
public interface IAttack
{
    float GetAttack();
    bool IsEarth();
    float GetInvinsible();
}
