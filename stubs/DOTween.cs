// Stand-in for DOTween (DG.Tweening), a small working replacement: sequences, colour tweens,
// loops, ids and delayed calls, advanced every frame by an updater object kept across scene loads.
// Only the linear ease is here; delayed calls ignore the time scale, as DOTween's do by default.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart }
    public enum Ease { Linear }

    public class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal bool unscaled;
        internal object id;
        internal System.Action<float> apply;
        internal TweenCallback onComplete;

        internal Tween(float duration, System.Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            DOTween.Updater().tweens.Add(this);
        }

        /// <summary>
        /// Moves the tween on; a loop that ends in this step reaches its end value first. True once done.
        /// </summary>
        internal bool Advance(float seconds)
        {
            int loop = duration > 0 ? (int)(elapsed / duration) : 0;
            elapsed += seconds;
            bool done = loops >= 0 && elapsed >= duration * loops;
            if (done || (int)(elapsed / duration) > loop)
            {
                apply?.Invoke(1);
            }
            if (!done)
            {
                apply?.Invoke(elapsed % duration / duration);
            }
            else if (onComplete != null)
            {
                onComplete();
            }
            return done;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        internal Sequence() : base(0, null)
        {
            apply = f =>
            {
                float start = 0;
                foreach (Tween item in items)
                {
                    item.apply(System.Math.Clamp((f * duration - start) / item.duration, 0, 1));
                    start += item.duration;
                    if (f * duration < start)
                    {
                        break;
                    }
                }
            };
        }

        public Sequence Append(Tween tween)
        {
            DOTween.Updater().tweens.Remove(tween);
            items.Add(tween);
            duration += tween.duration;
            return this;
        }
    }

    public static class DOTween
    {
        static DOTweenUpdater updater;

        public static Sequence Sequence() { return new Sequence(); }

        /// <summary>
        /// Matches only ids set with SetId and returns nothing, while DOTween's Kill also matches
        /// tween targets, can complete them first and returns how many it killed.
        /// </summary>
        public static void Kill(object id)
        {
            Updater().tweens.RemoveAll(t => Equals(t.id, id));
        }

        internal static DOTweenUpdater Updater()
        {
            if (!updater)
            {
                GameObject holder = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(holder);
                updater = holder.AddComponent<DOTweenUpdater>();
            }
            return updater;
        }
    }

    public class DOTweenUpdater : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tweens.Contains(tween) && tween.Advance(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return new Tween(delay, null) { unscaled = true, onComplete = callback };
        }
    }

    public static class TweenExtensions
    {
        public static Tween DOColor(this Material target, Color endValue, float duration)
        {
            Color from = target.color;
            bool started = false;
            return new Tween(duration, f =>
            {
                if (!started)
                {
                    from = target.color;
                    started = true;
                }
                target.color = new Color(from.r + (endValue.r - from.r) * f, from.g + (endValue.g - from.g) * f, from.b + (endValue.b - from.b) * f, from.a + (endValue.a - from.a) * f);
            });
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        /// <summary>
        /// Ignores the ease, so every tween here runs linearly, including tweens never given an
        /// ease, which in DOTween default to OutQuad.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween { return tween; }

        public static T SetId<T>(this T tween, object id) where T : Tween
        {
            tween.id = id;
            return tween;
        }
    }
}
