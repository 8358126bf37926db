// Stand-in for the UnityEngine player loop (the engine cannot be had here): the console host drives frames with EngineLoop.Frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class EngineLoop
{
    /// <summary>Rewired input edges (before Start/Update), coroutines and tweens (after Update), state clearing (Reset).</summary>
    internal static event Action FrameStarted, Updated, Resetting;
    internal static int frame;

    static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    /// <summary>Runs one frame: Time, Start, Update, coroutines/tweens/scenes/particles, LateUpdate.</summary>
    public static void Frame(float dt)
    {
        frame++;
        Time.unscaledDeltaTime = dt;
        Time.deltaTime = dt * Time.timeScale;
        FrameStarted?.Invoke();

        List<Component> all = new List<Component>();
        foreach (GameObject go in GameObject.live.ToArray())
        {
            all.AddRange(go.comps);
        }
        foreach (Component c in all)
        {
            if (Runs(c) && !c.started)
            {
                c.started = true;
                Send(c, "Start");
            }
        }
        foreach (Component c in all)
        {
            if (Runs(c) && c.started) { Send(c, "Update"); }
        }
        Updated?.Invoke();
        SceneManager.Step();
        foreach (Component c in all)
        {
            ParticleSystem ps = c as ParticleSystem;
            if (ps != null && ps.gameObject.activeInHierarchy) { ps.Simulate(Time.deltaTime); }
        }
        foreach (Component c in all)
        {
            if (Runs(c) && c.started) { Send(c, "LateUpdate"); }
        }
    }

    /// <summary>Destroys every live GameObject, sets the time scale back to 1 and clears scene, asset, input, coroutine and tween state.</summary>
    public static void Reset()
    {
        while (GameObject.live.Count > 0)
        {
            Transform t = GameObject.live[0].transform;
            while (t.parentT is not null) { t = t.parentT; }
            Object.Destroy(t.gameObject);
        }
        Resetting?.Invoke();
        SceneManager.Clear();
        Resources.cache.Clear();
        Time.timeScale = 1;
    }

    static bool Runs(Component c)
    {
        Behaviour b = c as Behaviour;
        return !c.destroyed && c.awoken && (b is null || b.enabled) && c.go.activeInHierarchy;
    }

    /// <summary>Calls the parameterless message method (any access, base classes included) if the component has one.</summary>
    internal static void Send(Component c, string message)
    {
        Type type = c.GetType();
        MethodInfo m;
        if (!messages.TryGetValue((type, message), out m))
        {
            for (Type t = type; m == null && t != typeof(Component); t = t.BaseType)
            {
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                                null, Type.EmptyTypes, null);
            }
            messages[(type, message)] = m;
        }
        if (m != null) { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); }
    }
}
