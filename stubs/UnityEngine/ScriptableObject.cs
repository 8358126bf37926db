// Stand-in for UnityEngine.ScriptableObject (the engine cannot be had here): a data asset object.
using System;

namespace UnityEngine;

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject
    {
        T so = (T)Activator.CreateInstance(typeof(T), true);
        so.name = typeof(T).Name;
        return so;
    }
}
