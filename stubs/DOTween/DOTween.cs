// Stand-in for DOTween (DG.Tweening): a tween is a routine of the engine stand-in that advances
// with game time every frame, eased out (DOTween's default ease), ends exactly on the end value
// and then calls OnComplete once.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Action complete;

        public Tweener OnComplete(Action action)
        {
            complete = action;
            return this;
        }
    }

    public static class DOTween
    {
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration) =>
            Play(t => setter(t >= 1 ? endValue : startValue + (endValue - startValue) * t), duration);

        /// <summary>apply takes the eased progress, 0 to 1.</summary>
        internal static Tweener Play(Action<float> apply, float duration)
        {
            var tweener = new Tweener();
            Host.StartRoutine(null, Advance(tweener, apply, duration));
            return tweener;
        }

        static IEnumerator Advance(Tweener tweener, Action<float> apply, float duration)
        {
            for (float elapsed = 0; elapsed < duration;)
            {
                yield return null;
                elapsed += Time.deltaTime;
                float t = Math.Min(1, elapsed / duration);
                apply(t * (2 - t));
            }
            tweener.complete?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTween.Play(t => target.position = t >= 1 ? endValue : start + (endValue - start) * t, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = target.localScale, end = Vector3.one * endValue;
            return DOTween.Play(t => target.localScale = t >= 1 ? end : start + (end - start) * t, duration);
        }
    }
}
