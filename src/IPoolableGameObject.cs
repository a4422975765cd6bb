/// <summary>
/// An object that PoolBuilder keeps for reuse instead of destroying it.
/// </summary>
public interface IPoolableGameObject
{
    bool IsAvailable { get; }
    void ResetForPool();
    void RetrieveFromPool();
}
