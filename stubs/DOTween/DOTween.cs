// Stand-in for DOTween (DG.Tweening): local-move tweens with two eases, ticked every frame by a
// behaviour that the stand-in makes and keeps across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        InOutCirc,
        InOutCubic,
    }

    public delegate void TweenCallback();

    public class Tweener
    {
        public TweenCallback onComplete;
        internal Transform target;
        internal Vector3 start, end;
        internal float duration, elapsed;
        internal bool started;
        internal Ease ease;

        internal float Eased(float t)
        {
            if (ease == Ease.InOutCubic) return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
            return t < 0.5f
                ? (1f - (float)Math.Sqrt(1f - Math.Pow(2f * t, 2))) / 2f
                : ((float)Math.Sqrt(1f - Math.Pow(-2f * t + 2f, 2)) + 1f) / 2f;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        private static GameObject ticker;

        public static int TotalPlayingTweens() => tweens.Count;

        internal static Tweener Add(Tweener tween)
        {
            if (ticker == null)
            {
                ticker = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(ticker);
                ticker.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            foreach (var tween in DOTween.tweens.ToArray())
            {
                if (tween.target == null)
                {
                    DOTween.tweens.Remove(tween);
                    continue;
                }
                if (!tween.started)
                {
                    tween.started = true;
                    tween.start = tween.target.localPosition;
                }
                tween.elapsed += Time.deltaTime;
                float t = Math.Min(1f, tween.elapsed / tween.duration);
                tween.target.localPosition = Vector3.Lerp(tween.start, tween.end, tween.Eased(t));
                if (t >= 1f)
                {
                    DOTween.tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener { target = target, end = endValue, duration = duration });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener tween, Ease ease)
        {
            tween.ease = ease;
            return tween;
        }
    }
}
