// Stand-in for UnityEngine.GameObject (the engine cannot be had here): components, activation (Awake on first activation), hierarchy queries.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// Sends only Awake when a component first becomes active in the hierarchy; unlike Unity, neither
/// SetActive nor AddComponent sends OnEnable or OnDisable here, so scripts that rely on those
/// messages get nothing when activation changes.
/// </summary>
public sealed class GameObject : Object
{
    internal static readonly List<GameObject> live = new List<GameObject>();
    internal readonly List<Component> comps = new List<Component>();
    internal readonly string sceneName = SceneManager.loading;
    internal bool active = true, dying;

    public GameObject(string name)
    {
        objName = name;
        live.Add(this);
        transform = (Transform)AddRaw(typeof(Transform));
    }

    public Transform transform { get; private set; }
    public int layer { get; set; }
    public bool activeSelf => active;

    public bool activeInHierarchy
    {
        get { return active && !destroyed && (transform.parentT is null || transform.parentT.go.activeInHierarchy); }
    }

    public void SetActive(bool value)
    {
        active = value;
        if (value) { Wake(); }
    }

    /// <summary>Awakes, in pre-order, the not yet awakened components of this hierarchy that are active in it.</summary>
    internal void Wake()
    {
        if (!activeInHierarchy) { return; }
        foreach (Component c in comps.ToArray())
        {
            if (!c.awoken && !c.destroyed && activeInHierarchy)
            {
                c.awoken = true;
                EngineLoop.Send(c, "Awake");
            }
        }
        foreach (Transform ch in transform.children.ToArray())
        {
            ch.go.Wake();
        }
    }

    internal void DestroyTree()
    {
        dying = true;
        foreach (Component c in comps.ToArray())
        {
            if (c.awoken) { EngineLoop.Send(c, "OnDestroy"); }
        }
        foreach (Transform ch in transform.children.ToArray())
        {
            ch.go.DestroyTree();
        }
        foreach (Component c in comps) { c.destroyed = true; }
        destroyed = true;
        live.Remove(this);
    }

    internal Component AddRaw(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        comps.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(Type componentType)
    {
        Component c = AddRaw(componentType);
        if (activeInHierarchy)
        {
            c.awoken = true;
            EngineLoop.Send(c, "Awake");
        }
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in comps)
        {
            if (!c.destroyed && c is T t) { return t; }
        }
        return default(T);
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        List<T> found = new List<T>();
        Collect(found, includeInactive, true);
        return found.Count > 0 ? found[0] : default(T);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<T> found = new List<T>();
        Collect(found, includeInactive, false);
        return found.ToArray();
    }

    void Collect<T>(List<T> found, bool includeInactive, bool firstOnly)
    {
        if (!includeInactive && !activeInHierarchy) { return; }
        foreach (Component c in comps)
        {
            if (!c.destroyed && c is T t)
            {
                found.Add(t);
                if (firstOnly) { return; }
            }
        }
        foreach (Transform ch in transform.children)
        {
            ch.go.Collect(found, includeInactive, firstOnly);
            if (firstOnly && found.Count > 0) { return; }
        }
    }
}
