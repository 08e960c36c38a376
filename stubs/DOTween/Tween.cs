// Stand-in for DOTween (DG.Tweening): tweens, their eases and options, DOTween.KillAll and
// DOVirtual.DelayedCall. Tweens advance every frame from a hidden component of their own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>The eases the game uses.</summary>
    public enum Ease
    {
        InSine, OutSine, InOutSine, InQuad, OutQuad, OutCirc, OutBack, InOutExpo
    }

    public enum RotateMode
    {
        Fast,           // to the given angles, the shortest way
        WorldAxisAdd    // adds the given angles
    }

    public class Tween
    {
        internal Component target;      // the tweened component; null for a delayed call
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;      // DOTween's default
        internal Func<Action<float>> begin;     // takes the start value, gives the setter of the eased progress
        internal Action<float> apply;
        internal bool started, killed;
        TweenCallback onStart, onComplete;

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }

        public Tween SetDelay(float delay) { this.delay = delay; return this; }

        public Tween OnStart(TweenCallback action) { onStart = action; return this; }

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        void Begin()
        {
            started = true;
            if (begin != null)
            {
                apply = begin();
            }
            if (onStart != null)
            {
                onStart();
            }
        }

        /// <summary>Advances by dt seconds; false once the tween is over.</summary>
        internal bool Step(float dt)
        {
            if (target is object && target == null)
            {
                return false;   // the target was destroyed
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return true;
            }
            if (!started)
            {
                Begin();
            }
            float p = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            if (apply != null)
            {
                apply(p >= 1 ? 1 : Evaluate(ease, p));
            }
            if (p < 1)
            {
                return true;
            }
            Complete();
            return false;
        }

        /// <summary>Jumps to the end and runs OnComplete.</summary>
        internal void Complete()
        {
            if (!started)
            {
                Begin();
            }
            if (apply != null)
            {
                apply(1);
            }
            DOTween.Remove(this);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        static float Evaluate(Ease ease, float t)
        {
            const float halfPi = (float)Math.PI / 2;
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * halfPi);
                case Ease.OutSine: return (float)Math.Sin(t * halfPi);
                case Ease.InOutSine: return (1 - (float)Math.Cos(t * Math.PI)) / 2;
                case Ease.InQuad: return t * t;
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.OutBack:
                    const float s = 1.70158f;   // overshoot of about 10%
                    return 1 + (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s);
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * t)) / 2;
                default: return t * (2 - t);    // OutQuad
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        /// <summary>Stops every tween where it is (the game never completes them here).</summary>
        public static void KillAll(bool complete = false)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                Remove(tween);
            }
        }

        internal static Tween Add(Tween tween)
        {
            if (runner == null)
            {
                // First use, or the host destroyed the runner: old tweens go with it.
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            tween.killed = true;
            tweens.Remove(tween);
        }

        /// <summary>The running tweens of target, for DOKill and DOComplete.</summary>
        internal static Tween[] Of(Component target)
        {
            return tweens.FindAll(t => ReferenceEquals(t.target, target)).ToArray();
        }

        internal static void Update(float dt)
        {
            // A callback may add or kill tweens meanwhile: walk a copy.
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.killed && !tween.Step(dt))
                {
                    Remove(tween);
                }
            }
        }
    }

    /// <summary>The hidden component that advances the tweens.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls callback after delay seconds, unless killed first.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return DOTween.Add(new Tween { duration = delay }.OnComplete(callback));
        }
    }
}
