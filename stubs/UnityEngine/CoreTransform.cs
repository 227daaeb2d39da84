// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform hierarchy math.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public partial class Transform : Component
    {
        internal Vector3 StandInLocalPos;
        internal Quaternion StandInLocalRot = new Quaternion(0f, 0f, 0f, 1f);
        internal Vector3 StandInLocalScale = new Vector3(1f, 1f, 1f);
        internal Transform StandInParent;
        internal readonly List<Transform> StandInChildren = new List<Transform>();

        public Vector3 localPosition { get => StandInLocalPos; set => StandInLocalPos = value; }
        public Quaternion localRotation { get => StandInLocalRot; set => StandInLocalRot = value; }
        public Vector3 localScale { get => StandInLocalScale; set => StandInLocalScale = value; }

        public Vector3 position
        {
            get => StandInParent == null ? StandInLocalPos : StandInParent.TransformPoint(StandInLocalPos);
            set => StandInLocalPos = StandInParent == null ? value : StandInParent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => StandInParent == null ? StandInLocalRot : CoreMath.Mul(StandInParent.rotation, StandInLocalRot);
            set => StandInLocalRot = StandInParent == null ? value : CoreMath.Mul(CoreMath.Inverse(StandInParent.rotation), value);
        }
        public Vector3 eulerAngles { get => CoreMath.ToEuler(rotation); set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => CoreMath.ToEuler(StandInLocalRot); set => StandInLocalRot = Quaternion.Euler(value); }
        public Vector3 lossyScale => StandInParent == null ? StandInLocalScale : CoreMath.Scale(StandInParent.lossyScale, StandInLocalScale);

        public Transform parent { get => StandInParent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.StandInParent != null) t = t.StandInParent; return t; } }
        public int childCount => StandInChildren.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= StandInChildren.Count) throw new UnityException("no child at index " + index);
            return StandInChildren[index];
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.StandInChildren) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.StandInParent) if (ReferenceEquals(t, p)) return true;
            return false;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) => Host.Reparent(this, p, worldPositionStays);

        public void Rotate(Vector3 eulers) => StandInLocalRot = CoreMath.Mul(StandInLocalRot, Quaternion.Euler(eulers));

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = CoreMath.Add(StandInLocalPos, CoreMath.Rotate(StandInLocalRot, CoreMath.Scale(StandInLocalScale, p)));
            return StandInParent == null ? v : StandInParent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = StandInParent == null ? p : StandInParent.InverseTransformPoint(p);
            v = CoreMath.Rotate(CoreMath.Inverse(StandInLocalRot), CoreMath.Sub(v, StandInLocalPos));
            return CoreMath.Divide(v, StandInLocalScale);
        }
    }

    public partial class RectTransform : Transform
    {
        internal Vector2 StandInSizeDelta = new Vector2(100f, 100f);
        public Vector2 sizeDelta { get => StandInSizeDelta; set => StandInSizeDelta = value; }
        /// <summary>
        /// Maps straight onto the local x and y in this stub, ignoring anchors and pivot, which
        /// Unity takes into account.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(StandInLocalPos.x, StandInLocalPos.y);
            set => StandInLocalPos = new Vector3(value.x, value.y, StandInLocalPos.z);
        }
    }

    internal static class CoreMath
    {
        static bool IsIdentity(Quaternion q) => q.x == 0f && q.y == 0f && q.z == 0f;
        static bool IsOne(Vector3 s) => s.x == 1f && s.y == 1f && s.z == 1f;

        internal static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        internal static Vector3 Sub(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        internal static Vector3 Scale(Vector3 a, Vector3 b) => IsOne(a) ? b : IsOne(b) ? a : new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal static Vector3 Divide(Vector3 a, Vector3 s)
        {
            if (IsOne(s)) return a;
            return new Vector3(s.x != 0f ? a.x / s.x : 0f, s.y != 0f ? a.y / s.y : 0f, s.z != 0f ? a.z / s.z : 0f);
        }

        internal static Quaternion Mul(Quaternion a, Quaternion b)
        {
            if (IsIdentity(a) && a.w == 1f) return b;
            if (IsIdentity(b) && b.w == 1f) return a;
            double ax = a.x, ay = a.y, az = a.z, aw = a.w, bx = b.x, by = b.y, bz = b.z, bw = b.w;
            return new Quaternion(
                (float)(aw * bx + ax * bw + ay * bz - az * by),
                (float)(aw * by + ay * bw + az * bx - ax * bz),
                (float)(aw * bz + az * bw + ax * by - ay * bx),
                (float)(aw * bw - ax * bx - ay * by - az * bz));
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            double n = (double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w;
            if (n == 1.0 || n == 0.0) return new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Quaternion((float)(-q.x / n), (float)(-q.y / n), (float)(-q.z / n), (float)(q.w / n));
        }

        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            if (IsIdentity(q)) return v;
            double qx = q.x, qy = q.y, qz = q.z, qw = q.w, vx = v.x, vy = v.y, vz = v.z;
            double tx = 2 * (qy * vz - qz * vy), ty = 2 * (qz * vx - qx * vz), tz = 2 * (qx * vy - qy * vx);
            return new Vector3(
                (float)(vx + qw * tx + (qy * tz - qz * ty)),
                (float)(vy + qw * ty + (qz * tx - qx * tz)),
                (float)(vz + qw * tz + (qx * ty - qy * tx)));
        }

        // Unity's Euler order: z, then x, then y (M = Ry * Rx * Rz).
        internal static Vector3 ToEuler(Quaternion q)
        {
            double x = q.x, y = q.y, z = q.z, w = q.w;
            double n = x * x + y * y + z * z + w * w;
            if (n > 0 && Math.Abs(n - 1) > 1e-12) { n = Math.Sqrt(n); x /= n; y /= n; z /= n; w /= n; }
            double m00 = 1 - 2 * (y * y + z * z), m02 = 2 * (x * z + w * y);
            double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m12 = 2 * (y * z - w * x);
            double m20 = 2 * (x * z - w * y), m22 = 1 - 2 * (x * x + y * y);
            double ex, ey, ez;
            double s = Math.Max(-1.0, Math.Min(1.0, -m12));
            ex = Math.Asin(s);
            if (Math.Abs(s) < 0.9999999)
            {
                ey = Math.Atan2(m02, m22);
                ez = Math.Atan2(m10, m11);
            }
            else
            {
                ey = Math.Atan2(-m20, m00);
                ez = 0;
            }
            return new Vector3(Deg(ex), Deg(ey), Deg(ez));
        }
        static float Deg(double r)
        {
            double d = r * (180.0 / Math.PI) % 360.0;
            if (d < 0) d += 360.0;
            float f = (float)d;
            if (f >= 360f) f = 0f;
            if (Math.Abs(f - Math.Round(f)) < 1e-4) f = (float)Math.Round(f);
            return f >= 360f ? 0f : f;
        }
    }
}
