/*
 * Small helpers for floats, vectors, lists and GameObjects; each is a stand-alone extension method
 * and none keeps any state.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static bool Approx(this float value, float other, float epsilon = 0.0001f)
    {
        // The bound is inclusive, so a difference exactly equal to epsilon still counts as equal.
        return Mathf.Abs(value - other) <= epsilon;
    }

    public static Vector3 WithX(this Vector3 v, float x)
    {
        return new Vector3(x, v.y, v.z);
    }

    public static bool IsNullOrEmpty<T>(this List<T> list)
    {
        return list == null || list.Count == 0;
    }

    /// <summary>
    /// Fisher–Yates driven by UnityEngine.Random.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // The int overload of Random.Range leaves out its upper bound, so j falls in 0..i and
            // an element may stay where it is.
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    public static void SetLayerRecursively(this GameObject gob, int layer)
    {
        gob.layer = layer;
        foreach (Transform child in gob.transform)
        {
            child.gameObject.SetLayerRecursively(layer);
        }
    }
}
