// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (the engine cannot be had here): scripts get their messages from EngineLoop.
namespace UnityEngine;

public class Component : Object
{
    internal GameObject go;
    internal bool awoken, started;

    public GameObject gameObject => go;
    public Transform transform => go.transform;

    public T GetComponent<T>() => go.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component
{
    /// <summary>False stops Start/Update/LateUpdate for this component.</summary>
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
}
