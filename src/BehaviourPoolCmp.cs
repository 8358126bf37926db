using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of inactive copies of one prefab component, kept under PoolHolder and handed out under
/// ActiveHolder; it grows by Grow whenever it runs dry.
/// </summary>
public class BehaviourPoolCmp<TPoolable, TContext> : MonoBehaviour
    where TPoolable : MonoBehaviour, IPoolable<TContext>
    where TContext : struct, ISpawnContext
{
    [SerializeField] private bool autoReserve = true;
    [SerializeField] private Transform poolHolder;
    [SerializeField] private Transform activeHolder;
    [SerializeField] private TPoolable prefab;
    [SerializeField] private int maxObjects = 1;
    [SerializeField] private int grow = 1;

    readonly List<TPoolable> all = new List<TPoolable>();
    readonly Stack<TPoolable> free = new Stack<TPoolable>();
    bool isInit;

    public bool AutoReserve { get { return autoReserve; } set { autoReserve = value; } }
    public Transform PoolHolder { get { return poolHolder; } set { poolHolder = value; } }
    public Transform ActiveHolder { get { return activeHolder; } set { activeHolder = value; } }
    public TPoolable Prefab { get { return prefab; } set { prefab = value; } }
    public int MaxObjects { get { return maxObjects; } set { maxObjects = value; } }
    public int Grow { get { return grow; } set { grow = value; } }

    void Start()
    {
        if (autoReserve)
        {
            ManualInit(true);
        }
    }

    /// <summary>
    /// Runs once; with reserve set, MaxObjects copies are made right away.
    /// </summary>
    public void ManualInit(bool reserve)
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        if (reserve)
        {
            Reserve(maxObjects);
        }
    }

    public TPoolable Spawn(TContext context)
    {
        if (free.Count == 0)
        {
            Reserve(grow);
        }

        TPoolable obj = free.Pop();
        obj.transform.SetParent(activeHolder, false);
        obj.gameObject.SetActive(true);
        obj.IsSpawned = true;
        obj.OnUnpooled();
        obj.OnSpawned(context);
        return obj;
    }

    public void RecycleAll()
    {
        for (int i = 0; i < all.Count; i++)
        {
            OnRecycle(all[i]);
        }
    }

    void Reserve(int count)
    {
        // The copy is made from an inactive prefab, so it cannot wake before Recycle is set.
        GameObject prefabGob = prefab.gameObject;
        bool prefabActive = prefabGob.activeSelf;
        prefabGob.SetActive(false);

        for (int i = 0; i < count; i++)
        {
            TPoolable obj = Instantiate(prefab, poolHolder);
            obj.Recycle = OnRecycle;
            obj.OnCreated();
            all.Add(obj);
            Park(obj);
        }

        prefabGob.SetActive(prefabActive);
    }

    void OnRecycle(IPoolable<TContext> poolable)
    {
        // Only a spawned object is taken back, so a second PoolMe cannot list it twice.
        if (!poolable.IsSpawned)
        {
            return;
        }
        poolable.IsSpawned = false;
        Park((TPoolable)poolable);
    }

    void Park(TPoolable obj)
    {
        obj.OnPooled();
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(poolHolder, false);
        free.Push(obj);
    }
}
