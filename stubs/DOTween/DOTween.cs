// Stand-in for the DOTween tweening plug-in: tweens with real ease curves that advance with the
// engine stand-in's frame loop, and the shortcut methods the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutQuad, InQuint, OutBack, InBack, InOutQuad }

    /// <summary>Fast turns the shortest way to the end angles; FastBeyond360 turns the whole way.</summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Object target;
        internal object id;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        private bool begun;

        /// <summary>
        /// Kill takes no complete argument in this stub, so a tween cannot be jumped to its end
        /// value when killed, unlike DOTween's Kill(bool complete).
        /// </summary>
        public void Kill() => TweenManager.tweens.Remove(this);
        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween SetEase(Ease e, float overshoot) { ease = e; this.overshoot = overshoot; return this; }
        public Tween SetDelay(float d) { delay = d; return this; }
        public Tween SetId(object tweenId) { id = tweenId; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Advances by dt; true once complete.</summary>
        internal bool Update(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!begun) { begun = true; begin(); }
            float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
            apply(Evaluate(t));
            return t >= 1;
        }

        private float Evaluate(float t)
        {
            float s = overshoot;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.InOutQuad: return t < .5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                default: return -t * (t - 2);
            }
        }
    }

    public static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Each tween's start value is read when it begins, after its delay; a tween whose target is destroyed is dropped.</summary>
        internal static Tween Start(Object target, float duration, Action begin, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToList())
            {
                if (!tweens.Contains(t)) continue;
                if (!t.target) { tweens.Remove(t); continue; }
                if (!t.Update(dt)) continue;
                tweens.Remove(t);
                try { t.onComplete?.Invoke(); }
                catch (Exception e) { Engine.LogError(e); }
            }
        }
    }

    public static class ShortcutExtensions
    {
        private static Tween To<T>(Object target, float duration, Func<T> get, Action<T> set, Func<T, float, T> lerp)
        {
            T from = default;
            return TweenManager.Start(target, duration, () => from = get(), k => set(lerp(from, k)));
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;

        public static Tween DOAnchorPosX(this RectTransform rt, float endValue, float duration) =>
            To(rt, duration, () => rt.anchoredPosition.x, x => rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y), (a, k) => a + (endValue - a) * k);

        public static Tween DOAnchorPosY(this RectTransform rt, float endValue, float duration) =>
            To(rt, duration, () => rt.anchoredPosition.y, y => rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y), (a, k) => a + (endValue - a) * k);

        public static Tween DOMove(this Transform t, Vector3 endValue, float duration) =>
            To(t, duration, () => t.position, p => t.position = p, (a, k) => Lerp(a, endValue, k));

        public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            To(t, duration, () => t.localRotation.eulerAngles, e => t.localRotation = Quaternion.Euler(e),
                (a, k) => Lerp(a, mode == RotateMode.Fast ? new Vector3(Nearest(a.x, endValue.x), Nearest(a.y, endValue.y), Nearest(a.z, endValue.z)) : endValue, k));

        /// <summary>The angle equal to `to` (mod 360) that is nearest to `from`.</summary>
        private static float Nearest(float from, float to) => from + Mathf.Repeat(to - from + 180, 360) - 180;

        public static Tween DOScale(this Transform t, float endValue, float duration) =>
            To(t, duration, () => t.localScale, s => t.localScale = s, (a, k) => Lerp(a, Vector3.one * endValue, k));

        public static Tween DOColor(this Graphic g, Color endValue, float duration) =>
            To(g, duration, () => g.color, c => g.color = c, (a, k) => Color.LerpUnclamped(a, endValue, k));

        /// <summary>Kills the tweens running on this target (or with it as their id).</summary>
        public static int DOKill(this Component target)
        {
            // This stub's DOKill has no complete argument either, unlike DOTween's DOKill(bool
            // complete), so the tweens it kills always stop where they are instead of finishing.
            var mine = TweenManager.tweens.Where(t => t.target == target || Equals(t.id, target)).ToList();
            mine.ForEach(t => t.Kill());
            return mine.Count;
        }
    }
}
