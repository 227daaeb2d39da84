// Stand-in for DOTween (DG.Tweening): tweens driven by the stand-in's frame loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four easing values exist in this stub, unlike DOTween's Ease, which also has the In,
    /// InOut, Sine, Elastic, Bounce and other families.
    /// </summary>
    public enum Ease
    {
        Unset, Linear,
        OutQuad,
        OutBack
    }

    /// <summary>
    /// LogBehaviour has no members in this stub, while DOTween's enum has Default, Verbose and
    /// ErrorsOnly.
    /// </summary>
    public enum LogBehaviour { }

    public interface IDOTweenInit { }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal UnityEngine.Object StandInTarget;
        internal float StandInDuration;
        internal Ease StandInEase = Ease.OutQuad;
        internal int StandInLoops = 1;
        internal float StandInElapsed;
        internal int StandInLoopsDone;
        internal bool StandInStarted;
        internal bool StandInActive = true;

        internal Tween() { }

        // Reads the start value; called on the tween's first update.
        internal abstract void StandInBegin();
        // Sets the value for raw progress p (0..1) and eased progress e; end = exact end value.
        internal abstract void StandInApply(float p, float e, bool end);

        internal bool StandInTargetGone()
        {
            if (ReferenceEquals(StandInTarget, null)) return false;
            if (StandInTarget == null) return true;
            if (StandInTarget is UnityEngine.Component c && c.gameObject == null) return true;
            return false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    internal sealed class StandInTweener : Tweener
    {
        private readonly Action begin;
        private readonly Action<float, float, bool> apply;

        internal StandInTweener(UnityEngine.Object target, float duration, Action begin, Action<float, float, bool> apply)
        {
            StandInTarget = target;
            StandInDuration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override void StandInBegin() { begin?.Invoke(); }
        internal override void StandInApply(float p, float e, bool end) { apply(p, e, end); }
    }

    internal sealed class StandInDOTweenInit : IDOTweenInit { }

    public static class DOTween
    {
        // Summed frame times fall a hair short of round durations (30 x 1/60f < 0.5f).
        private const float TimeEpsilon = 1e-4f;
        private static readonly List<Tween> tweens = new List<Tween>();
        private static readonly IDOTweenInit initResult = new StandInDOTweenInit();

        /// <summary>
        /// All three arguments are ignored here and every call returns the same object, whereas
        /// DOTween.Init applies the recycling, safe mode and log settings as it sets itself up.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return initResult;
        }

        internal static T StandInAdd<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        internal static void StandInReset()
        {
            tweens.Clear();
        }

        internal static void StandInUpdate(float scaledDt)
        {
            if (tweens.Count == 0) return;
            Tween[] snapshot = tweens.ToArray();
            foreach (Tween t in snapshot)
            {
                if (!t.StandInActive) continue;
                bool finished;
                try
                {
                    finished = Step(t, scaledDt);
                }
                catch (Exception e)
                {
                    // A tween whose setter throws (its target broke) is dropped.
                    Kill(t);
                    UnityEngine.Debug.LogError("DOTween stand-in: tween failed: " + e);
                    continue;
                }
                if (!finished) continue;
                Kill(t);
                TweenCallback cb = t.onComplete;
                if (cb == null) continue;
                try
                {
                    cb();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("DOTween stand-in: onComplete threw: " + e);
                }
            }
        }

        private static void Kill(Tween t)
        {
            t.StandInActive = false;
            tweens.Remove(t);
        }

        // Advances one tween; true when it just completed (onComplete due).
        private static bool Step(Tween t, float dt)
        {
            if (t.StandInTargetGone())
            {
                Kill(t);
                return false;
            }
            if (!t.StandInStarted)
            {
                t.StandInStarted = true;
                t.StandInBegin();
            }
            if (dt > 0f) t.StandInElapsed += dt;
            float d = t.StandInDuration;
            while (true)
            {
                if (d > 0f && t.StandInElapsed < d - TimeEpsilon)
                {
                    float p = Math.Clamp(t.StandInElapsed / d, 0f, 1f);
                    t.StandInApply(p, StandInEasing.Evaluate(t.StandInEase, p), false);
                    return false;
                }
                t.StandInLoopsDone++;
                if (t.StandInLoops >= 0 && t.StandInLoopsDone >= t.StandInLoops)
                {
                    t.StandInApply(1f, 1f, true);
                    return true;
                }
                if (d <= 0f)
                {
                    // Endless zero-length loop: sit on the end value.
                    t.StandInElapsed = 0f;
                    t.StandInApply(1f, 1f, true);
                    return false;
                }
                t.StandInElapsed -= d;
            }
        }
    }

    internal static class StandInEasing
    {
        private const float BackS = 1.70158f;

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutBack: { float q = p - 1f; return q * q * ((BackS + 1f) * q + BackS) + 1f; }
                default: return p * (2f - p); // OutQuad (the default, also for Unset)
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.StandInEase = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        /// <summary>
        /// There is no LoopType argument here, so every loop restarts from the start value;
        /// DOTween's SetLoops also accepts a LoopType for Yoyo or Incremental loops.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) t.StandInLoops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            return t;
        }
    }
}
