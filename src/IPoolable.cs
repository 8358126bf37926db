/// <summary>
/// Contract for pooled objects; OnSpawned receives a struct context implementing ISpawnContext.
/// </summary>
public interface IPoolable<TContext> where TContext : struct, ISpawnContext {
	bool IsSpawned { get; set; }
	void OnCreated();
	void PoolMe();
	void OnPooled();
	void OnUnpooled();
	void OnSpawned(TContext context);
	GameEvent<IPoolable<TContext>> Recycle { get; set; }
}
