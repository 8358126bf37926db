// Stand-in for UnityEngine.Resources (the engine cannot be had here): assets are ScriptableObjects filled from Resources/<path>.json beside the program.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Resources
{
    internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

    /// <summary>The same object for the same path (until EngineLoop.Reset); null when the file is missing or T is no ScriptableObject.</summary>
    public static T Load<T>(string path) where T : Object
    {
        Object found;
        if (cache.TryGetValue(typeof(T).FullName + ":" + path, out found)) { return found as T; }
        string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".json");
        if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file)) { return null; }
        ScriptableObject so = (ScriptableObject)System.Activator.CreateInstance(typeof(T), true);
        so.name = Path.GetFileName(path);
        JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
        cache[typeof(T).FullName + ":" + path] = so;
        return (T)(Object)so;
    }
}
