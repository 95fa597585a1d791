// Stand-in for the DOTween library (DG.Tweening): a tween moves its value over its duration with the
// player's frames (scaled time), then calls its OnComplete. A tween whose target is destroyed stops.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        Action onComplete;
        internal bool complete;

        public Tween OnComplete(Action action) { onComplete = action; return this; }

        internal void Finish()
        {
            complete = true;
            onComplete?.Invoke();
        }
    }

    public static class DOTween
    {
        /// <summary>Starts a tween: each frame, setter(start + (end - start) * elapsed / duration).</summary>
        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Run(null, getter(), endValue, duration, v => setter(v));
        }

        internal static Tween Run(UnityEngine.Object target, float start, float end, float duration, Action<float> set)
        {
            var tween = new Tween();
            float elapsed = 0;
            Action<float> step = null;
            step = dt =>
            {
                if (!(target is null) && target == null) { Player.tweeners.Remove(step); return; }
                elapsed += dt;
                float t = duration <= 0 ? 1 : Math.Min(1f, elapsed / duration);
                set(start + (end - start) * t);
                if (t < 1) return;
                Player.tweeners.Remove(step);
                tween.Finish();
            };
            Player.tweeners.Add(step);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Run(target, target.color.a, endValue, duration, a => { Color c = target.color; c.a = a; target.color = c; });
        }

        public static Tween DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
        {
            return DOTween.Run(target, target.color.a, endValue, duration, a => { Color c = target.color; c.a = a; target.color = c; });
        }

        public static Tween DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            return Shake(target.transform, duration, strength, vibrato);
        }

        public static Tween DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            return Shake(target, duration, strength, vibrato);
        }

        /// <summary>Moves the transform back and forth around where it started, then puts it back there.</summary>
        static Tween Shake(Transform target, float duration, Vector3 strength, int vibrato)
        {
            Vector3 start = target.localPosition;
            return DOTween.Run(target, 0, 1, duration, t =>
            {
                float wave = t >= 1 ? 0 : Mathf.Sin(t * vibrato * Mathf.PI * 2) * (1 - t);
                target.localPosition = start + strength * wave;
            });
        }
    }
}
