// Stand-in for UnityEngine's AnimationCurve and Keyframe (the engine cannot be had here): linear between keys, clamped at the ends.
using System;

namespace UnityEngine;

[Serializable]
public struct Keyframe
{
    public float time;
    public float value;
}

[Serializable]
public class AnimationCurve
{
    /// <summary>Sorted by time.</summary>
    public Keyframe[] keys;

    public AnimationCurve() : this(new Keyframe[0]) { }

    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    public float Evaluate(float time)
    {
        if (keys == null || keys.Length == 0) { return 0; }
        if (time <= keys[0].time) { return keys[0].value; }
        for (int i = 1; i < keys.Length; i++)
        {
            if (time <= keys[i].time)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
            }
        }
        return keys[keys.Length - 1].value;
    }
}
