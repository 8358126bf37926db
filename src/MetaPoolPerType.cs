/*
 * Keeps one pool component per poolable type, each on its own child GameObject, and builds pools
 * on demand from prefab entries that subclasses register. Awake creates both dictionaries, so it
 * must run before any other member is used. RegisterPrefab stores a MetaPoolEntry under the
 * prefab's static type. GetAndAddPool looks up that entry, creates the pool through AddPool if the
 * type has none yet, and returns it. Lookups for a type with no pool or no entry log an error and
 * return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MetaPoolPerType<
    TPool, 
    TPoolable, 
    TContext
> : MonoBehaviour where TPool : BehaviourPoolCmp<
        TPoolable, 
        TContext
    > where TPoolable : MonoBehaviour, 
            IPoolable<TContext>
    where TContext : struct, ISpawnContext {

    /// <summary>
    /// Serialized defaults that this class never reads itself; AddPool takes its counts as
    /// arguments.
    /// </summary>
    [SerializeField]
    protected int initialNum = 1;

    [SerializeField]
    protected int grow = 1;

    /// <summary>
    /// Parent for spawned objects in every pool this class creates; when it is unset, each pool
    /// uses its own transform (see AddPool).
    /// </summary>
    [SerializeField]
    protected Transform activeHolder;

    /// <summary>
    /// One pool per key type. The key is whatever type was passed to AddPool, which need not be the
    /// prefab's own class.
    /// </summary>
    private Dictionary<Type, TPool> pools;
    /// <summary>
    /// Filled only by RegisterPrefab and read only when GetAndAddPool has to create a missing pool.
    /// </summary>
    private Dictionary<Type, MetaPoolEntry<TPoolable, TContext>> poolSetups;

    protected virtual void Awake() {
        pools = new Dictionary<Type, TPool>();
        poolSetups = new Dictionary<Type, MetaPoolEntry<TPoolable, TContext>>();
    }

    public bool PoolExists<T>() {
        return PoolExists(typeof(T));
    }
   
    public bool PoolExists(Type poolableType) {
        return pools.ContainsKey(poolableType);
    }

    private void AddPool<T>(TPoolable prefab, int initial, int grow)
                    where T : TPoolable {
        AddPool(typeof(T), prefab, initial, grow);
    }

    /// <summary>
    /// A duplicate type logs an error and leaves the existing pool untouched. Otherwise it creates
    /// a child named "Pool" plus the type name, for example "PoolEnemy". It assigns every setting,
    /// stores the pool in the dictionary, and only then calls ManualInit(true).
    /// </summary>
    public void AddPool(Type poolableType, TPoolable prefab, int initial, int grow) {
        
        if(pools.ContainsKey(poolableType)) {
            Debug.LogErrorFormat("MetaPool<{0}, {1}> already contains key {2}",
                               typeof(TPool).Name,
                               typeof(TPoolable).Name,
                               poolableType.Name);
            return;
        }

        string poolName = string.Format("Pool{0}", poolableType.Name);

        GameObject pooledGobj = new GameObject(poolName);
        // Passing false for worldPositionStays keeps the new child's local transform at identity
        // under this object.
        pooledGobj.transform.SetParent(transform, false);

        TPool pool = pooledGobj.AddComponent<TPool>();
        pool.AutoReserve = false;
        pool.PoolHolder = pool.transform;
        pool.ActiveHolder = (activeHolder != null)? activeHolder : pool.transform;
        pool.Prefab = prefab;
        pool.MaxObjects = initial;
        pool.Grow = grow;
        pools.Add(poolableType, pool);

        pool.ManualInit(true);
    }

    private void RemovePool<T>() where T : TPoolable {
        RemovePool(typeof(T));
    }

    /// <summary>
    /// Removing the dictionary entry makes PoolExists return false, so a later GetAndAddPool builds
    /// a new pool for the type.
    /// </summary>
    private void RemovePool(Type poolableType) {

        if(!pools.ContainsKey(poolableType)) {
            Debug.LogErrorFormat("MetaPool<{0}, {1}> does not contain key {2}",
                               typeof(TPool).Name,
                               typeof(TPoolable).Name,
                               poolableType.Name);
            return;
        }

        TPool pool = GetPool(poolableType);
        
        Destroy(pool);
        pools.Remove(poolableType);
    }

    public TPool GetPool(Type poolableType) {
        if(!pools.ContainsKey(poolableType)) {
            Debug.LogErrorFormat("MetaPool<{0}, {1}> does not contain key {2}",
                               typeof(TPool).Name,
                               typeof(TPoolable).Name,
                               poolableType.Name);
            return null;
        }
        
        return pools[poolableType];
    }

    public TPool GetAndAddPool<T>() where T : TPoolable {
        return GetAndAddPool(typeof(T));
    }

    public void Prealocate<T>() where T : TPoolable {
        Prealocate(typeof(T));
    }

    public void Prealocate(Type poolableType) {
        GetAndAddPool(poolableType);
    }

    /// <summary>
    /// Precondition: RegisterPrefab must have run for this type before the first call, because the
    /// entry supplies the prefab and counts. Later calls skip creation and return the stored pool.
    /// </summary>
    public TPool GetAndAddPool(Type poolableType) {

        if(!PoolExists(poolableType)) {
            MetaPoolEntry<TPoolable, TContext> entry = GetPrefab(poolableType);
            AddPool(poolableType, entry.Prefab, entry.Initial, entry.Grow);
        }

        return GetPool(poolableType);
    }

    /// <summary>
    /// Calls RecycleAll on every pool; the pools themselves stay registered.
    /// </summary>
    public void RecycleAllPools() {
        foreach(KeyValuePair<Type, TPool> item in pools) {
            item.Value.RecycleAll();
        }
    }

    protected MetaPoolEntry<TPoolable, TContext> GetPrefab(Type poolableType) {

        if(!poolSetups.ContainsKey(poolableType)) {
            Debug.LogErrorFormat("MetaPool<{0}>: Prefab not registered for type {1}",
                                 typeof(TPoolable),
                                 poolableType);
            return null;
        }

        return poolSetups[poolableType];
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the same type is registered twice. When
    /// prealocate is true, the pool is created immediately rather than on the first GetAndAddPool.
    /// </summary>
    protected void RegisterPrefab<T>(T Prefab, 
                                     int initial, 
                                     int grow,
                                     bool prealocate) where T : TPoolable {
        poolSetups.Add(typeof(T), 
                       new MetaPoolEntry<TPoolable, TContext>(Prefab, initial, grow));

        if(prealocate)
            Prealocate<T>();
    }
}
