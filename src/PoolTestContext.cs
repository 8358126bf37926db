/// <summary>
/// A spawn context value that carries no data of its own.
/// </summary>
public struct PoolTestContext : ISpawnContext
{
}
