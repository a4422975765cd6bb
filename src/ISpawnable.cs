/// <summary>
/// An object that GameObjectSpawner sets running after it creates it.
/// </summary>
public interface ISpawnable
{
    void Run();
}
