// Stand-in for UnityEngine.Random (the engine cannot be had here): a seedable generator backed by System.Random.
using System;

namespace UnityEngine;

public static class Random
{
    static System.Random rng = new System.Random();

    public static void InitState(int seed) { rng = new System.Random(seed); }

    public static float value => (float)rng.NextDouble();

    /// <summary>min inclusive, max exclusive (min when they are equal).</summary>
    public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;

    public static Vector2 insideUnitCircle
    {
        get
        {
            while (true)
            {
                Vector2 p = new Vector2(value * 2 - 1, value * 2 - 1);
                if (p.x * p.x + p.y * p.y <= 1) { return p; }
            }
        }
    }

    /// <summary>A uniformly distributed rotation.</summary>
    public static Quaternion rotation
    {
        get
        {
            double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2 * Math.PI, u3 = rng.NextDouble() * 2 * Math.PI;
            double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
            return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
        }
    }
}
