// Stand-in for DOTween: the transform shortcuts that the scripts use, interpolated over the host's
// frames (scaled time, or unscaled with SetUpdate(true)), with eases and OnComplete. A tween whose
// target was destroyed is dropped without completing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only three eases exist here, while DOTween has many more. Any other value added to this enum
    /// would fall through to the OutQuad curve in Eased.
    /// </summary>
    public enum Ease { OutQuad, InCirc, InOutExpo }
    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;
        internal TweenCallback onComplete;
        internal Action<float> apply;

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InCirc: return 1 - MathF.Sqrt(1 - t * t);
                case Ease.InOutExpo:
                    return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? MathF.Pow(2, 20 * t - 10) / 2 : (2 - MathF.Pow(2, -20 * t + 10)) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.target == null) { tweens.Remove(t); continue; }
                t.elapsed += t.unscaled ? unscaledDeltaTime : deltaTime;
                float p = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.apply(t.Eased(p));
                if (p < 1) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        internal static Tweener To(Transform target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return DOTween.To(target, duration, p => target.position = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.position;
            return DOTween.To(target, duration, p => target.position = new Vector3(from.x + (endValue - from.x) * p, target.position.y, target.position.z));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.position;
            return DOTween.To(target, duration, p => target.position = new Vector3(target.position.x, from.y + (endValue - from.y) * p, target.position.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return DOTween.To(target, duration, p => target.localPosition = new Vector3(target.localPosition.x, from + (endValue - from) * p, target.localPosition.z));
        }

        /// <summary>Moves by the offset in steps, so it adds up with other tweens on the same target.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            float done = 0;
            return DOTween.To(target, duration, p => { target.position += byValue * (p - done); done = p; });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = target.rotation, to = Quaternion.Euler(endValue);
            return DOTween.To(target, duration, p => target.rotation = Quaternion.Slerp(from, to, p));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.To(target, duration, p => target.localScale = Vector3.LerpUnclamped(from, endValue, p));
        }
    }
}
