/*
 * Hands out one pool per prefab GameObject. RegisterPrefab stores each prefab's sizes.
 * GetAndAddPool builds that prefab's pool on first request as a child GameObject, and later
 * requests get the same pool back. Awake must run before either method, because both use the
 * dictionaries it creates.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one pool per registered prefab, keyed by the prefab's GameObject, each built on first use
/// and hung under this object.
/// </summary>
public class MetaPoolPerPrefab<TPool, TPoolable, TContext> : MonoBehaviour
    where TPool : BehaviourPoolCmp<TPoolable, TContext>
    where TPoolable : MonoBehaviour, IPoolable<TContext>
    where TContext : struct, ISpawnContext
{
    [SerializeField] protected int initialNum = 1;
    [SerializeField] protected int grow = 1;
    [SerializeField] protected Transform activeHolder;

    private Dictionary<GameObject, TPool> pools;
    private Dictionary<GameObject, MetaPoolEntry<TPoolable, TContext>> poolSetups;

    /// <summary>
    /// Derived Awake overrides must call this before registering prefabs.
    /// </summary>
    protected virtual void Awake()
    {
        pools = new Dictionary<GameObject, TPool>();
        poolSetups = new Dictionary<GameObject, MetaPoolEntry<TPoolable, TContext>>();
    }

    protected void RegisterPrefab(TPoolable prefab, int initial, int grow, bool prealocate)
    {
        // Dictionary.Add throws when the same prefab is registered twice.
        poolSetups.Add(prefab.gameObject, new MetaPoolEntry<TPoolable, TContext>(prefab, initial, grow));

        if (prealocate)
        {
            GetAndAddPool(prefab.gameObject);
        }
    }

    public TPool GetAndAddPool(GameObject prefab)
    {
        TPool pool;
        if (pools.TryGetValue(prefab, out pool))
        {
            return pool;
        }

        // The indexer throws KeyNotFoundException for a prefab that was never registered.
        MetaPoolEntry<TPoolable, TContext> entry = poolSetups[prefab];
        GameObject pooledGobj = new GameObject("Pool" + prefab.name);
        pooledGobj.transform.SetParent(transform, false);

        pool = pooledGobj.AddComponent<TPool>();
        pool.AutoReserve = false;
        pool.PoolHolder = pool.transform;
        // Spawned objects go under activeHolder when it is set, and otherwise under the pool's own
        // object.
        pool.ActiveHolder = (activeHolder != null) ? activeHolder : pool.transform;
        pool.Prefab = entry.Prefab;
        pool.MaxObjects = entry.Initial;
        pool.Grow = entry.Grow;
        pools.Add(prefab, pool);

        // Initialization runs after every field has been set, so it sees the prefab and sizes
        // assigned above.
        pool.ManualInit(true);
        return pool;
    }
}
