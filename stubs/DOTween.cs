// Stand-in for DOTween: tweens that really change their values, linearly, on the engine stand-in's
// frames (game time, or unscaled time after SetUpdate(true)). A tween reads its start value on its
// first frame, so a Sequence's later tween starts where the earlier one ended.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Every ease is linear here.</summary>
    public enum Ease { Linear }

    public enum LoopType { Yoyo }

    public abstract class Tween
    {
        internal bool unscaled;
        internal TweenCallback onComplete;

        protected Tween() { PlayerLoop.update.Add(Update); }

        void Update()
        {
            if (Step(unscaled ? Time.unscaledDeltaTime : Time.deltaTime) >= 0) Detach();
        }

        internal void Detach() => PlayerLoop.update.Remove(Update);

        /// <summary>Runs seconds of the tween: the time left over once it has ended, else -1.</summary>
        internal float Step(float seconds)
        {
            var left = Run(seconds);
            if (left >= 0) onComplete?.Invoke();
            return left;
        }

        protected abstract float Run(float seconds);
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;
        internal int loops = 1;

        /// <summary>begin reads the start value and gives what sets the value at a share of the way.</summary>
        internal Tweener(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
        }

        /// <summary>Loops go back and forth (Yoyo, the only loop type named).</summary>
        protected override float Run(float seconds)
        {
            apply ??= begin();
            elapsed += seconds;
            // SetLoops(-1), endless in DOTween, ends here on the first frame, since elapsed time
            // is never below duration times -1.
            if (elapsed >= duration * loops)
            {
                apply(loops % 2 == 0 ? 0 : 1);
                return elapsed - duration * loops;
            }
            var loop = (int)(elapsed / duration);
            var share = elapsed / duration - loop;
            apply(loop % 2 == 0 ? share : 1 - share);
            return -1;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        public Sequence Append(Tween t)
        {
            t.Detach();
            items.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval) => Append(new Tweener(interval, () => _ => { }));

        protected override float Run(float seconds)
        {
            while (items.Count > 0)
            {
                seconds = items[0].Step(seconds);
                if (seconds < 0) return -1;
                items.RemoveAt(0);
            }
            return seconds;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        /// <summary>
        /// The ease is dropped; DOTween applies it and defaults to OutQuad, not linear.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tweener
        {
            t.loops = loops;
            return t;
        }

        /// <summary>Runs once the last loop has ended.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float share) => a + (b - a) * share;

        static Color Lerp(Color a, Color b, float share) =>
            new Color(Lerp(a.r, b.r, share), Lerp(a.g, b.g, share), Lerp(a.b, b.b, share), Lerp(a.a, b.a, share));

        /// <summary>Random offsets within strength on x and y, put back where it was at the end.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness, bool fadeOut) =>
            new Tweener(duration, () =>
            {
                var t = target.transform;
                var start = t.position;
                return share =>
                {
                    // vibrato and randomness are not read, and each frame takes a fresh offset; in
                    // DOTween, vibrato sets how often the target shakes.
                    float Offset() => UnityEngine.Random.Range(-strength, strength) * (fadeOut ? 1 - share : 1);
                    t.position = share >= 1 ? start : start with { x = start.x + Offset(), y = start.y + Offset() };
                };
            });

        /// <summary>Arcs up by jumpPower numJumps times and lands on endValue.</summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            new Tweener(duration, () =>
            {
                var start = target.position;
                return share =>
                {
                    var hop = share * numJumps % 1;
                    target.position = new Vector3(Lerp(start.x, endValue.x, share),
                        Lerp(start.y, endValue.y, share) + 4 * jumpPower * hop * (1 - hop), Lerp(start.z, endValue.z, share));
                };
            });

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) => new Tweener(duration, () =>
        {
            var start = target.position.x;
            return share => target.position = target.position with { x = Lerp(start, endValue, share) };
        });

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration) => new Tweener(duration, () =>
        {
            var start = target.GetColor(property);
            return share => target.SetColor(property, Lerp(start, endValue, share));
        });

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) => new Tweener(duration, () =>
        {
            var start = target.color;
            return share => target.color = Lerp(start, endValue, share);
        });

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration) => new Tweener(duration, () =>
        {
            var start = target.GetFloat(property);
            return share => target.SetFloat(property, Lerp(start, endValue, share));
        });

        public static Tweener DOFade(this Material target, float endValue, float duration) => new Tweener(duration, () =>
        {
            var start = target.color.a;
            return share => target.color = target.color with { a = Lerp(start, endValue, share) };
        });
    }
}
