// Stand-in for DOTween (DG.Tweening): the tweens the game starts. A hidden component advances them
// each frame, on scaled time, or unscaled for delayed calls as DOTween's default is, and they
// really change their target. Every tween here is linear.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear }
    public enum LoopType { Restart }

    public class Tween
    {
        internal object id;
        internal float start, duration, elapsed;
        internal int loops = 1, completedLoops;
        internal bool ignoreTimeScale;
        internal TweenCallback onComplete;

        internal virtual void Goto(float time) { }

        /// <summary>Moves the tween on; true once it has completed.</summary>
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            while (elapsed >= duration)
            {
                Goto(duration);
                if (loops >= 0 && ++completedLoops >= loops)
                {
                    if (onComplete != null) onComplete();
                    return true;
                }
                elapsed -= duration;
            }
            Goto(elapsed);
            return false;
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.Manager().tweens.Remove(tween);
            tween.start = duration;
            duration += tween.duration;
            tweens.Add(tween);
            return this;
        }

        internal override void Goto(float time)
        {
            // Appended tweens are only moved to a time here, so their own OnComplete callbacks
            // never run, unlike DOTween, which fires the callbacks of nested tweens.
            foreach (Tween tween in tweens)
                if (time >= tween.start) tween.Goto(Mathf.Min(time - tween.start, tween.duration));
        }
    }

    class ColorTweener : Tweener
    {
        internal Material target;
        internal Color from, to;
        bool started;

        internal override void Goto(float time)
        {
            if (!started) from = target.color;
            started = true;
            target.color = Color.Lerp(from, to, time / duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T tween, object id) where T : Tween { tween.id = id; return tween; }
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween { tween.loops = loops; return tween; }
        /// <summary>
        /// The ease is ignored in this stub, so every tween runs linearly, unlike DOTween, which
        /// applies the ease it is given.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween { return tween; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.Add(new ColorTweener { target = target, to = endValue, duration = duration });
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(new Tween { duration = delay, onComplete = callback, ignoreTimeScale = ignoreTimeScale });
        }
    }

    public class DOTween : MonoBehaviour
    {
        static DOTween manager;
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static DOTween Manager()
        {
            if (manager == null)
            {
                manager = new GameObject("[DOTween]").AddComponent<DOTween>();
                DontDestroyOnLoad(manager);
            }
            return manager;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Manager().tweens.Add(tween);
            return tween;
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        /// <summary>
        /// This stub matches tweens by id only, unlike DOTween, which also kills tweens whose
        /// target is the object given.
        /// </summary>
        public static int Kill(object targetOrId) { return Manager().tweens.RemoveAll(t => Equals(t.id, targetOrId)); }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
                if (tweens.Contains(tween) && tween.Step(tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime))
                    tweens.Remove(tween);
        }
    }
}
