// Stand-in for DOTween's DOTween/DOVirtual entry points, delegates and Ease (the tween library cannot be had here): tweens run on the engine's frames.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// This stub has only three eases. DOTween's Ease has many more members, with Unset first, so
    /// the numeric values differ too.
    /// </summary>
    public enum Ease
    {
        Linear,
        InOutQuad,
        InOutQuart
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> Running = new List<Tweener>();

        static DOTween()
        {
            EngineLoop.Updated += Step;
            EngineLoop.Resetting += Running.Clear;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float a = getter();
                return t => setter(Lerp(a, endValue, t));
            });
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                Vector2 a = getter();
                return t => setter(new Vector2(Lerp(a.x, endValue.x, t), Lerp(a.y, endValue.y, t)));
            });
        }

        /// <summary>Exactly b at t = 1, so a finished tween lands on its end value.</summary>
        internal static float Lerp(float a, float b, float t)
        {
            return t >= 1f ? b : a + (b - a) * t;
        }

        private static void Step()
        {
            foreach (Tweener tween in Running.ToArray())
            {
                tween.Step(Time.deltaTime);
            }
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(duration, () => t => onVirtualUpdate(DOTween.Lerp(from, to, t)));
        }
    }
}
