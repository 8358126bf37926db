// Stand-in for UnityEngine's Time, QualitySettings, SystemInfo, Application, LayerMask and Input (the engine cannot be had here): values set by EngineLoop or the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float timeScale { get; set; } = 1;
}

public static class QualitySettings
{
    static int level = 2;

    public static int GetQualityLevel() => level;
    public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
}

public static class SystemInfo
{
    /// <summary>Megabytes; set by the host.</summary>
    public static int systemMemorySize { get; set; } = 4096;
}

public static class Application
{
    public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistent");

    /// <summary>Nothing quits the stand-in host, so it is never raised.</summary>
#pragma warning disable CS0067
    public static event Action quitting;
#pragma warning restore CS0067
}

public struct LayerMask
{
    static readonly Dictionary<string, int> layers = new Dictionary<string, int>
    {
        { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
    };
    static int nextUserLayer = 8;

    /// <summary>Built-in layers by name; each new name gets the next user layer (8..31), then -1.</summary>
    public static int NameToLayer(string layerName)
    {
        int layer;
        if (!layers.TryGetValue(layerName, out layer))
        {
            layer = nextUserLayer <= 31 ? nextUserLayer++ : -1;
            if (layer >= 0) { layers[layerName] = layer; }
        }
        return layer;
    }
}

public static class Input
{
    static readonly bool[] buttons = new bool[3];

    public static Vector3 mousePosition { get; set; }

    public static bool GetMouseButton(int button) => buttons[button];

    /// <summary>Host side: presses or releases a mouse button.</summary>
    public static void SetMouseButton(int button, bool pressed) { buttons[button] = pressed; }
}
