// Stand-in for DOTween's shortcut extensions (DG.Tweening ShortcutExtensions, DOTweenModuleUI, DOTweenModuleSprite).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    internal static class StandInTweenMath
    {
        internal static float Lerp(float a, float b, float e, bool end) => end ? b : a + (b - a) * e;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e, bool end)
        {
            if (end) return b;
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }

        // Signed shortest difference from angle a to angle b, in (-180, 180].
        internal static float ShortDelta(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f) d -= 360f;
            else if (d <= -180f) d += 360f;
            return d;
        }

        internal static Vector3 ShortDelta(Vector3 a, Vector3 b) =>
            new Vector3(ShortDelta(a.x, b.x), ShortDelta(a.y, b.y), ShortDelta(a.z, b.z));

        // Decaying oscillation for punches: 0 at both ends, first swing towards the punch.
        internal static float Punch(float p, int vibrato, float elasticity)
        {
            if (p <= 0f || p >= 1f) return 0f;
            int v = vibrato < 1 ? 1 : vibrato;
            float s = MathF.Sin(p * MathF.PI * v);
            if (s < 0f) s *= Math.Clamp(elasticity, 0f, 1f);
            return s * (1f - p);
        }

        internal static Tweener Make(UnityEngine.Object target, float duration, Action begin, Action<float, float, bool> apply)
        {
            return DOTween.StandInAdd(new StandInTweener(target, duration, begin, apply));
        }

        internal static Tweener Fade(UnityEngine.Object target, float duration, Func<Color> get, Action<Color> set, float endValue)
        {
            float from = 0f;
            return Make(target, duration, () => from = get().a, (p, e, end) =>
            {
                Color c = get();
                c.a = Lerp(from, endValue, e, end);
                set(c);
            });
        }
    }

    /// <summary>
    /// The move shortcuts here take no snapping argument, while DOTween's DOMove, DOMoveX,
    /// DOLocalMove, DOLocalMoveX and DOLocalMoveY accept an optional bool snapping that rounds the
    /// values to whole numbers.
    /// </summary>
    public static class ShortcutExtensions
    {
        // Transform: position
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return StandInTweenMath.Make(target, duration, () => from = target.position,
                (p, e, end) => target.position = StandInTweenMath.Lerp(from, endValue, e, end));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return StandInTweenMath.Make(target, duration, () => from = target.position.x, (p, e, end) =>
            {
                Vector3 v = target.position;
                v.x = StandInTweenMath.Lerp(from, endValue, e, end);
                target.position = v;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return StandInTweenMath.Make(target, duration, () => from = target.localPosition,
                (p, e, end) => target.localPosition = StandInTweenMath.Lerp(from, endValue, e, end));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return StandInTweenMath.Make(target, duration, () => from = target.localPosition.x, (p, e, end) =>
            {
                Vector3 v = target.localPosition;
                v.x = StandInTweenMath.Lerp(from, endValue, e, end);
                target.localPosition = v;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return StandInTweenMath.Make(target, duration, () => from = target.localPosition.y, (p, e, end) =>
            {
                Vector3 v = target.localPosition;
                v.y = StandInTweenMath.Lerp(from, endValue, e, end);
                target.localPosition = v;
            });
        }

        // Transform: scale
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return StandInTweenMath.Make(target, duration, () => from = target.localScale,
                (p, e, end) => target.localScale = StandInTweenMath.Lerp(from, endValue, e, end));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        // Transform: rotation (the short way on each axis)
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // There is no RotateMode argument here or in DOLocalRotate; DOTween's versions of both
            // take one, defaulting to Fast.
            Vector3 from = default, delta = default;
            return StandInTweenMath.Make(target, duration, () =>
            {
                from = target.eulerAngles;
                delta = StandInTweenMath.ShortDelta(from, endValue);
            }, (p, e, end) =>
            {
                target.rotation = end ? Quaternion.Euler(endValue) : Quaternion.Euler(from + delta * e);
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default, delta = default;
            return StandInTweenMath.Make(target, duration, () =>
            {
                from = target.localEulerAngles;
                delta = StandInTweenMath.ShortDelta(from, endValue);
            }, (p, e, end) =>
            {
                target.localRotation = end ? Quaternion.Euler(endValue) : Quaternion.Euler(from + delta * e);
            });
        }

        // Transform: punches (end on the start value)
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 from = default;
            return StandInTweenMath.Make(target, duration, () => from = target.localScale, (p, e, end) =>
            {
                target.localScale = end ? from : from + punch * StandInTweenMath.Punch(p, vibrato, elasticity);
            });
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Quaternion fromRot = default;
            Vector3 fromEuler = default;
            return StandInTweenMath.Make(target, duration, () =>
            {
                fromRot = target.localRotation;
                fromEuler = target.localEulerAngles;
            }, (p, e, end) =>
            {
                target.localRotation = end ? fromRot : Quaternion.Euler(fromEuler + punch * StandInTweenMath.Punch(p, vibrato, elasticity));
            });
        }

        // Camera
        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            float from = 0f;
            return StandInTweenMath.Make(target, duration, () => from = target.orthographicSize,
                (p, e, end) => target.orthographicSize = StandInTweenMath.Lerp(from, endValue, e, end));
        }

        private static int shakeSeed = 7919;

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f)
        {
            Vector3 from = default;
            Vector3[] points = null;
            // Each shake takes the next number of a fixed seed sequence, so shakes follow the same
            // pattern from run to run, while DOTween draws its shake directions from Unity's
            // random generator and also takes a fadeOut flag.
            int seed = shakeSeed++;
            return StandInTweenMath.Make(target, duration, () =>
            {
                from = target.transform.localPosition;
                // Shake points in the camera's x/y plane, shrinking to nothing at the end.
                int n = Math.Max(2, (int)MathF.Round(vibrato * duration));
                points = new Vector3[n + 1];
                var rng = new System.Random(seed);
                float angle = (float)(rng.NextDouble() * 360.0);
                for (int i = 1; i < n; i++)
                {
                    float r = strength * (1f - (float)i / n);
                    float a = angle * MathF.PI / 180f;
                    points[i] = new Vector3(MathF.Cos(a) * r, MathF.Sin(a) * r, 0f);
                    angle += 180f + (float)((rng.NextDouble() * 2.0 - 1.0) * randomness);
                }
                points[0] = new Vector3(0f, 0f, 0f);
                points[n] = new Vector3(0f, 0f, 0f);
            }, (p, e, end) =>
            {
                if (end) { target.transform.localPosition = from; return; }
                int n = points.Length - 1;
                float f = p * n;
                int k = Math.Min((int)f, n - 1);
                Vector3 offset = StandInTweenMath.Lerp(points[k], points[k + 1], f - k, false);
                target.transform.localPosition = from + offset;
            });
        }

        // Material
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return StandInTweenMath.Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return StandInTweenMath.Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return StandInTweenMath.Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }

        /// <summary>
        /// Like the move shortcuts, this one lacks the optional bool snapping argument that
        /// DOTween's DOAnchorPosX accepts.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float from = 0f;
            return StandInTweenMath.Make(target, duration, () => from = target.anchoredPosition.x, (p, e, end) =>
            {
                Vector2 v = target.anchoredPosition;
                v.x = StandInTweenMath.Lerp(from, endValue, e, end);
                target.anchoredPosition = v;
            });
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return StandInTweenMath.Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }
    }
}
