/// <summary>
/// Interface with one method, GetManager, which returns an AttackManager.
/// </summary>
public interface AttackManagerConnector
{
    AttackManager GetManager();
}
