/*
 * Test component that registers every inspector prefab with preallocation, then uses a MEC
 * coroutine to keep spawning a randomly chosen prefab while the component is enabled. The
 * companion classes supply concrete generic arguments: PoolTest is the pool type and PoolTestObj
 * the poolable. PoolTestObj moves itself to a random pose when spawned and hands itself back
 * through its Recycle event.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

public sealed class MetaPoolTest : MetaPoolPerPrefab<PoolTest, PoolTestObj, PoolTestContext> {
    
    [SerializeField]
    private PoolTestObj[] prefabs;
    
    private GameObject[] prefabGobs;

    protected override void Awake() {
        base.Awake();

        for(int i = 0; i < prefabs.Length; ++i) {
            RegisterPrefab(prefabs[i], initialNum, grow, true);
        }
        
        // Kept parallel to prefabs, so index i refers to the same prefab in both arrays.
        prefabGobs = new GameObject[prefabs.Length];
        
        for(int i = 0; i < prefabs.Length; ++i) {
            prefabGobs[i] = prefabs[i].gameObject;
        }

        Timing.RunCoroutine(Spawn_Delayed());
    }

    public IEnumerator<float> Spawn_Delayed() {
        while(enabled) {
            // The int overload of Random.Range excludes its upper bound, so the index stays within
            // 0 to Length - 1.
            GameObject prefab = prefabGobs[UnityEngine.Random.Range(0, prefabs.Length)];
            GetAndAddPool(prefab).Spawn(new PoolTestContext());

            yield return 0.5f;
        }
    }
}

public class PoolTest : BehaviourPoolCmp<PoolTestObj, PoolTestContext> {
}

public class PoolTestObj : MonoBehaviour, IPoolable<PoolTestContext> {

    public GameEvent<IPoolable<PoolTestContext>> Recycle { get; set; }

    public bool IsSpawned { get; set; }

    public void OnCreated() {
    }

    public void OnPooled() {
    }

    public void OnSpawned(PoolTestContext context) {
        // insideUnitCircle yields a Vector2, so objects land on the XY plane within radius 10 with
        // z = 0.
        transform.position = UnityEngine.Random.insideUnitCircle * 10f;
        transform.rotation = UnityEngine.Random.rotation;
    }

    public void OnUnpooled() {
    }

    public void PoolMe() {
        Recycle.SafeCall(this);
    }
}
