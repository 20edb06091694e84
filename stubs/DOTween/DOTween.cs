// Stand-in for DOTween (DG.Tweening): a tween moves its target's value to the end over its duration
// on the engine's frame clock (Time.deltaTime, one step per frame through Host.Later); DOKill stops
// the target's tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        static readonly List<Tweener> active = new List<Tweener>();
        readonly Component target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;

        internal Tweener(Component target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            active.Add(this);
            Host.Later(Step);
        }

        void Step()
        {
            if (!active.Contains(this)) return;
            if (target == null) { active.Remove(this); return; }
            elapsed += Time.deltaTime;
            // Progress is linear here, elapsed over duration, unlike DOTween, whose default ease
            // is OutQuad, so at half the duration the value sits halfway, not three quarters of
            // the way.
            if (elapsed < duration) { apply(elapsed / duration); Host.Later(Step); }
            else Finish();
        }

        void Finish()
        {
            active.Remove(this);
            apply(1f);
        }

        internal static int Kill(Component target, bool complete)
        {
            List<Tweener> found = active.FindAll(t => ReferenceEquals(t.target, target));
            foreach (Tweener t in found)
                if (complete) t.Finish(); else active.Remove(t);
            return found.Count;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return Tweener.Kill(target, complete);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return new Tweener(target, duration, p =>
            {
                Vector3 v = target.localPosition;
                v.y = from + (endValue - from) * p;
                target.localPosition = v;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping)
        {
            Vector2 from = target.anchoredPosition;
            return new Tweener(target, duration, p =>
            {
                Vector2 v = Vector2.Lerp(from, endValue, p);
                target.anchoredPosition = snapping ? new Vector2(MathF.Round(v.x), MathF.Round(v.y)) : v;
            });
        }
    }
}
