// Stand-in for DOTween's shortcut extensions (DG.Tweening): DOMove, DOMoveX, DOMoveY,
// DOLocalMoveY, DOScale, DORotate, DOKill, DOComplete on components and DOFade on sprite renderers.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, duration, () => t.position, v => t.position = v, s => endValue);
        }

        public static Tween DOMoveX(this Transform t, float endValue, float duration)
        {
            return Make(t, duration, () => t.position,
                v => { Vector3 p = t.position; p.x = v.x; t.position = p; }, s => new Vector3(endValue, s.y, s.z));
        }

        public static Tween DOMoveY(this Transform t, float endValue, float duration)
        {
            return Make(t, duration, () => t.position,
                v => { Vector3 p = t.position; p.y = v.y; t.position = p; }, s => new Vector3(s.x, endValue, s.z));
        }

        public static Tween DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Make(t, duration, () => t.localPosition,
                v => { Vector3 p = t.localPosition; p.y = v.y; t.localPosition = p; }, s => new Vector3(s.x, endValue, s.z));
        }

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, duration, () => t.localScale, v => t.localScale = v, s => endValue);
        }

        /// <summary>Fast: to endValue the shortest way round; WorldAxisAdd: turns by endValue.</summary>
        public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, s => mode == RotateMode.WorldAxisAdd
                ? s + endValue
                : s + new Vector3(Delta(s.x, endValue.x), Delta(s.y, endValue.y), Delta(s.z, endValue.z)));
        }

        /// <summary>Tweens the alpha of the renderer's colour.</summary>
        public static Tween DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            return Make(r, duration, () => new Vector3(r.color.a, 0, 0),
                v => { Color c = r.color; c.a = v.x; r.color = c; }, s => new Vector3(endValue, 0, 0));
        }

        /// <summary>Stops the target's tweens where they are (the game never completes them here).</summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            foreach (Tween tween in DOTween.Of(target))
            {
                DOTween.Remove(tween);
            }
        }

        /// <summary>Jumps the target's tweens to their end, running their OnComplete.</summary>
        public static void DOComplete(this Component target)
        {
            foreach (Tween tween in DOTween.Of(target))
            {
                tween.Complete();
            }
        }

        /// <summary>A tween from the value at its start (after the delay) to end(start).</summary>
        static Tween Make(Component target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Tween tween = new Tween { target = target, duration = duration };
            tween.begin = () =>
            {
                Vector3 from = get();
                Vector3 to = end(from);
                return p => set(from + (to - from) * p);
            };
            return DOTween.Add(tween);
        }

        /// <summary>The shortest turn from angle a to angle b, in -180..180.</summary>
        static float Delta(float a, float b)
        {
            float d = (b - a) % 360;
            if (d > 180) d -= 360;
            if (d < -180) d += 360;
            return d;
        }
    }
}
