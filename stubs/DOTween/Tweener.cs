// Stand-in for DOTween's Tweener (the tween library cannot be had here): eases a value from the getter's start to the end value over the engine's frames.
using System;

namespace DG.Tweening
{
    public class Tweener
    {
        public float timeScale = 1f;

        private readonly float duration;
        private readonly Func<Action<float>> begin;
        private Action<float> apply;
        /// <summary>
        /// This stub defaults to Linear, while DOTween's default ease is OutQuad, so a tween
        /// without SetEase moves differently here.
        /// </summary>
        private Ease ease = Ease.Linear;
        private float delay;
        private float elapsed;
        private TweenCallback onComplete;
        private bool alive = true;

        /// <summary>begin reads the start value and returns what sets the value at a 0..1 eased position.</summary>
        internal Tweener(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            DOTween.Running.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Tweens play as soon as they are made; this only keeps the chained call.</summary>
        public Tweener Play()
        {
            return this;
        }

        public void Kill(bool complete = false)
        {
            if (!alive)
            {
                return;
            }
            if (complete)
            {
                Complete();
            }
            else
            {
                alive = false;
                DOTween.Running.Remove(this);
            }
        }

        internal void Step(float dt)
        {
            if (!alive)
            {
                return;
            }
            dt *= timeScale;
            if (apply == null)
            {
                delay -= dt;
                if (delay > 0f)
                {
                    return;
                }
                dt = -delay;
                apply = begin();
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                Complete();
                return;
            }
            apply(Evaluate(elapsed / duration));
        }

        private void Complete()
        {
            alive = false;
            DOTween.Running.Remove(this);
            if (apply == null)
            {
                apply = begin();
            }
            apply(1f);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        private float Evaluate(float t)
        {
            float u = 2f - 2f * t;
            switch (ease)
            {
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - u * u / 2f;
                case Ease.InOutQuart:
                    return t < 0.5f ? 8f * t * t * t * t : 1f - u * u * u * u / 2f;
                default:
                    return t;
            }
        }
    }
}
