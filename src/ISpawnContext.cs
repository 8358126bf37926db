/// <summary>
/// Marks the struct a pool hands to OnSpawned.
/// </summary>
public interface ISpawnContext
{
}
