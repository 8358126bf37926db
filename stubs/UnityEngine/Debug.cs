// Stand-in for UnityEngine's Debug and Gizmos (the engine cannot be had here): log lines go to Console.Out; gizmos draw nothing (no renderer).
using System;
using System.Globalization;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) { Console.Out.WriteLine(message); }
    public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
    public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }

    public static void LogWarningFormat(string format, params object[] args) { LogWarning(Format(format, args)); }
    public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarning(Format(format, args)); }
    public static void LogErrorFormat(string format, params object[] args) { LogError(Format(format, args)); }

    static string Format(string format, object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);
}

public static class Gizmos
{
    public static Color color { get; set; } = Color.white;

    /// <summary>There is no renderer here: draws nothing.</summary>
    public static void DrawWireCube(Vector3 center, Vector3 size) { }
}
