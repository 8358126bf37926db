// Stand-in for More Effective Coroutines' Timing and CoroutineHandle (the coroutine library cannot be had here): IEnumerator<float> coroutines stepped after the components' Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    /// <summary>What RunCoroutine hands back; the game keeps none of them.</summary>
    public struct CoroutineHandle
    {
    }

    public static class Timing
    {
        private sealed class Routine
        {
            public IEnumerator<float> Steps;
            public float Wait;
            public bool Done;
        }

        private static readonly List<Routine> running = new List<Routine>();
        private static readonly List<Routine> started = new List<Routine>();

        static Timing()
        {
            EngineLoop.Updated += Step;
            EngineLoop.Resetting += () =>
            {
                running.Clear();
                started.Clear();
            };
        }

        /// <summary>A yielded value is a wait in seconds; this gives it back.</summary>
        public static float WaitForSeconds(float waitTime)
        {
            return waitTime;
        }

        /// <summary>Runs the first step at once; the rest continue on later frames.</summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            Routine routine = new Routine { Steps = coroutine };
            Advance(routine);
            if (!routine.Done)
            {
                started.Add(routine);
            }
            return new CoroutineHandle();
        }

        private static void Advance(Routine routine)
        {
            try
            {
                if (routine.Steps.MoveNext())
                {
                    routine.Wait = routine.Steps.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Coroutine failed: " + e);
            }
            routine.Done = true;
        }

        private static void Step()
        {
            // Coroutines started since the last step wait for the next frame; a tiny tolerance keeps
            // float sums such as 5 x 0.1 from costing an extra frame on a 0.5 s wait.
            float dt = Time.deltaTime;
            foreach (Routine routine in running.ToArray())
            {
                routine.Wait -= dt;
                if (!routine.Done && routine.Wait <= 1e-5f)
                {
                    Advance(routine);
                }
            }
            running.AddRange(started);
            started.Clear();
            running.RemoveAll(r => r.Done);
        }
    }
}
