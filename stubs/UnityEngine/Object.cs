// Stand-in for UnityEngine.Object (the engine cannot be had here): names, destroyed-equals-null, Destroy, Instantiate (deep copy with reference remapping), FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

/// <summary>
/// Destroy takes effect at once here, unlike Unity, which finishes destruction after the current
/// Update loop. Instantiate copies every instance field not marked [NonSerialized], private
/// non-serialized ones included, whereas Unity's copy carries only serialized fields.
/// </summary>
public class Object
{
    internal string objName;
    internal bool destroyed;

    public string name
    {
        get { Component c = this as Component; return c is null ? objName : c.go.objName; }
        set { Component c = this as Component; if (c is null) { objName = value; } else { c.go.objName = value; } }
    }

    static bool Dead(Object o) => o is null || o.destroyed;

    public static implicit operator bool(Object o) => !Dead(o);
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : (object)a == b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().FullName + ")";

    /// <summary>Immediate: a GameObject with its children (OnDestroy on awakened components), or one component.</summary>
    public static void Destroy(Object obj)
    {
        if (!obj) { return; }
        GameObject go = obj as GameObject;
        Component c = obj as Component;
        if (go is not null)
        {
            if (go.dying) { return; }
            Transform t = go.transform;
            if (t.parentT is not null) { t.parentT.children.Remove(t); t.parentT = null; }
            go.DestroyTree();
        }
        else if (c is not null)
        {
            // A Transform is destroyed here like any other component, whereas Unity refuses to
            // destroy a GameObject's Transform and logs an error.
            if (c.awoken) { EngineLoop.Send(c, "OnDestroy"); }
            c.destroyed = true;
            c.go.comps.Remove(c);
        }
        else
        {
            obj.destroyed = true;
        }
    }

    public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

    /// <summary>Deep-copies the hierarchy of original (a GameObject or a component of it), remapping references inside it.</summary>
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
    {
        Component oc = original as Component;
        GameObject src = oc is null ? (GameObject)(Object)original : oc.go;
        Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        List<Component> sources = new List<Component>();
        GameObject copy = CloneTree(src, map, sources);
        foreach (Component s in sources)
        {
            CopyFields(s, map[s], s.GetType(), typeof(Component), map);
        }
        copy.name = src.name + "(Clone)";
        Transform t = copy.transform;
        if (worldPositionStays)
        {
            t.localPosition = src.transform.position;
            t.localRotation = src.transform.rotation;
        }
        if (parent is not null) { t.SetParent(parent, worldPositionStays); }
        else { copy.Wake(); }
        return (T)map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> sources)
    {
        GameObject go = new GameObject(src.name);
        go.active = src.active;
        go.layer = src.layer;
        Transform t = go.transform, st = src.transform;
        map[src] = go;
        map[st] = t;
        t.localPosition = st.localPosition;
        t.localRotation = st.localRotation;
        t.localScale = st.localScale;
        foreach (Component c in src.comps)
        {
            if (c is Transform) { continue; }
            map[c] = go.AddRaw(c.GetType());
            sources.Add(c);
        }
        foreach (Transform ch in st.children)
        {
            Transform cc = CloneTree(ch.go, map, sources).transform;
            cc.parentT = t;
            t.children.Add(cc);
        }
        return go;
    }

    static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> map)
    {
        for (Type t = type; t != stop && t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsDefined(typeof(NonSerializedAttribute), false)) { f.SetValue(dst, CopyValue(f.GetValue(src), map)); }
            }
        }
    }

    /// <summary>Remaps objects of the copied hierarchy; copies arrays, lists and the game's [Serializable] classes.</summary>
    static object CopyValue(object v, Dictionary<object, object> map)
    {
        object m;
        if (v == null || v is Object || v is string || v is Delegate) { return v != null && map.TryGetValue(v, out m) ? m : v; }
        if (map.TryGetValue(v, out m)) { return m; }
        Type t = v.GetType();
        if (t.IsArray)
        {
            Array a = (Array)((Array)v).Clone();
            for (int i = 0; i < a.Length; i++) { a.SetValue(CopyValue(a.GetValue(i), map), i); }
            return a;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList l = (IList)Activator.CreateInstance(t);
            foreach (object e in (IList)v) { l.Add(CopyValue(e, map)); }
            return l;
        }
        if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) { return v; }
        object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        map[v] = c;
        CopyFields(v, c, t, null, map);
        return c;
    }

    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
    {
        List<T> found = new List<T>();
        foreach (GameObject go in GameObject.live)
        {
            if (go.dying || (!includeInactive && !go.activeInHierarchy)) { continue; }
            if (go is T g) { found.Add(g); }
            foreach (Component c in go.comps)
            {
                if (c is T tc) { found.Add(tc); }
            }
        }
        return found.ToArray();
    }
}
