// Stand-in for the Unity engine (UnityEngine): 2D physics (colliders, bodies, queries, contacts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public struct LayerMask
    {
        /// <summary>
        /// Only these names resolve, each to its index, and any name missing here gives -1. Unity
        /// takes the names from the project's layer settings instead.
        /// </summary>
        private static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "InteractObject" };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < Names.Length; i++) if (Names[i] != null && Names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            if (layerNames == null) return 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }
    }

    public struct RaycastHit2D
    {
        private Collider2D _collider;
        private Vector2 _point;

        internal RaycastHit2D(Collider2D collider, Vector2 point)
        {
            _collider = collider; _point = point;
        }

        public Collider2D collider => _collider;
        public Vector2 point { get { return _point; } set { _point = value; } }
        public Transform transform => _collider != null ? _collider.transform : null;
    }

    public partial class Collision2D
    {
        /// <summary>
        /// Only the other collider's gameObject and transform are exposed. Unity's Collision2D also
        /// carries the colliders, contact points and relative velocity.
        /// </summary>
        internal Collider2D StandInCollider;

        public GameObject gameObject => (object)StandInCollider == null ? null : StandInCollider.gameObject;
        public Transform transform => (object)StandInCollider == null ? null : StandInCollider.transform;
    }

    public partial class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool simulated = true;
        internal Vector2 StandInForce;

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / SafeMass;
            else StandInForce += force;
        }

        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // Force-mode torque is scaled by the fixed step and divided by mass, whereas Unity's
            // physics divides by the body's rotational inertia. StandInMove also never turns the
            // transform by angularVelocity.
            angularVelocity += mode == ForceMode2D.Impulse ? torque / SafeMass : torque * Time.fixedDeltaTime / SafeMass;
        }

        private float SafeMass => mass > 0f ? mass : 1f;

        /// <summary>
        /// Integration is a plain Euler step with no collision response. Overlapping non-trigger
        /// colliders only exchange messages and never push bodies apart, unlike Unity's solver.
        /// </summary>
        internal void StandInMove(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) { StandInForce = Vector2.zero; return; }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                // An enabled DistanceJoint2D freezes the whole body here, zeroing its velocity and
                // pending force. In Unity the joint only holds a distance to its anchor, and the
                // body still falls and swings.
                if (Physics2D.HasEnabledJoint(gameObject))
                {
                    velocity = Vector2.zero;
                    StandInForce = Vector2.zero;
                    return;
                }
                velocity += (Physics2D.gravity * gravityScale + StandInForce / SafeMass) * dt;
            }
            StandInForce = Vector2.zero;
            if (velocity.x != 0f || velocity.y != 0f)
            {
                Vector3 p = transform.position;
                transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            }
        }
    }

    public partial class DistanceJoint2D : Behaviour
    {
    }

    public partial class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                    t = t.parent;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                if (!StandInLive) return new Bounds(Vector3.zero, Vector3.zero);
                var s = StandInShape();
                Vector2 lo = s.Min, hi = s.Max;
                return new Bounds(new Vector3((lo.x + hi.x) * 0.5f, (lo.y + hi.y) * 0.5f, transform.position.z), new Vector3(hi.x - lo.x, hi.y - lo.y, 0f));
            }
        }

        internal bool StandInLive => !StandInDestroyed && enabled && gameObject != null && !gameObject.StandInDestroyed && gameObject.activeInHierarchy;

        internal virtual bool StandInPickable => true;

        internal virtual Shape2D StandInShape() => Shape2D.Poly(new[] { StandInWorld(Vector2.zero) }, false);

        internal Vector2 StandInWorld(Vector2 local)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 v = t.rotation * new Vector3((local.x + offset.x) * s.x, (local.y + offset.y) * s.y, 0f);
            Vector3 p = t.position;
            return new Vector2(p.x + v.x, p.y + v.y);
        }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Shape2D StandInShape()
        {
            float hx = size.x * 0.5f, hy = size.y * 0.5f;
            return Shape2D.Poly(new[] { StandInWorld(new Vector2(-hx, -hy)), StandInWorld(new Vector2(hx, -hy)), StandInWorld(new Vector2(hx, hy)), StandInWorld(new Vector2(-hx, hy)) }, true);
        }
    }

    public partial class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape2D StandInShape()
        {
            Vector3 s = transform.lossyScale;
            float k = Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return Shape2D.Circle(StandInWorld(Vector2.zero), radius * k);
        }
    }

    public partial class PolygonCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override Shape2D StandInShape()
        {
            var w = new Vector2[_points.Length];
            for (int i = 0; i < w.Length; i++) w[i] = StandInWorld(_points[i]);
            return Shape2D.Poly(w, true);
        }
    }

    public partial class EdgeCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override bool StandInPickable => false;

        internal override Shape2D StandInShape()
        {
            var w = new Vector2[_points.Length];
            for (int i = 0; i < w.Length; i++) w[i] = StandInWorld(_points[i]);
            return Shape2D.Poly(w, false);
        }
    }

    // A world-space shape: a circle, a closed polygon (any winding, may be concave) or an open polyline.
    internal sealed class Shape2D
    {
        internal bool IsCircle;
        internal Vector2 Center;
        internal float Radius;
        internal Vector2[] Points;
        internal bool Closed;

        internal static Shape2D Circle(Vector2 c, float r) => new Shape2D { IsCircle = true, Center = c, Radius = r };
        internal static Shape2D Poly(Vector2[] pts, bool closed) => new Shape2D { Points = pts, Closed = closed && pts.Length >= 3 };

        internal Vector2 Min
        {
            get
            {
                if (IsCircle) return new Vector2(Center.x - Radius, Center.y - Radius);
                if (Points.Length == 0) return Vector2.zero;
                Vector2 m = Points[0];
                foreach (var p in Points) m = Vector2.Min(m, p);
                return m;
            }
        }

        internal Vector2 Max
        {
            get
            {
                if (IsCircle) return new Vector2(Center.x + Radius, Center.y + Radius);
                if (Points.Length == 0) return Vector2.zero;
                Vector2 m = Points[0];
                foreach (var p in Points) m = Vector2.Max(m, p);
                return m;
            }
        }

        private int SegmentCount => Points.Length < 2 ? 0 : Closed ? Points.Length : Points.Length - 1;
        private void Segment(int i, out Vector2 a, out Vector2 b) { a = Points[i]; b = Points[(i + 1) % Points.Length]; }

        internal bool Contains(Vector2 p)
        {
            if (IsCircle) return (p - Center).sqrMagnitude <= Radius * Radius;
            if (!Closed) return false;
            bool inside = false;
            for (int i = 0, j = Points.Length - 1; i < Points.Length; j = i++)
            {
                Vector2 a = Points[i], b = Points[j];
                if (SegDistSq(p, a, b) <= 1e-12f) return true;
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }

        internal bool Overlaps(Shape2D o)
        {
            if (IsCircle && o.IsCircle)
            {
                float r = Radius + o.Radius;
                return (Center - o.Center).sqrMagnitude <= r * r;
            }
            if (IsCircle) return o.Overlaps(this);
            if (o.IsCircle)
            {
                if (Closed && Contains(o.Center)) return true;
                if (Points.Length == 1) return o.Contains(Points[0]);
                for (int i = 0; i < SegmentCount; i++)
                {
                    Segment(i, out var a, out var b);
                    if (SegDistSq(o.Center, a, b) <= o.Radius * o.Radius) return true;
                }
                return false;
            }
            for (int i = 0; i < SegmentCount; i++)
            {
                Segment(i, out var a, out var b);
                for (int j = 0; j < o.SegmentCount; j++)
                {
                    o.Segment(j, out var c, out var d);
                    if (SegmentsIntersect(a, b, c, d)) return true;
                }
            }
            if (o.Closed && Points.Length > 0 && o.Contains(Points[0])) return true;
            if (Closed && o.Points.Length > 0 && Contains(o.Points[0])) return true;
            return false;
        }

        // Distance along a ray (unit direction) to where it enters the shape; 0 when the origin is inside; -1 on a miss.
        internal float RayEnter(Vector2 o, Vector2 d, out Vector2 normal)
        {
            normal = -d;
            if (IsCircle)
            {
                Vector2 m = o - Center;
                float c = m.sqrMagnitude - Radius * Radius;
                if (c <= 0f) return 0f;
                float b = Vector2.Dot(m, d);
                if (b > 0f) return -1f;
                float disc = b * b - c;
                if (disc < 0f) return -1f;
                float t = -b - (float)Math.Sqrt(disc);
                normal = (o + d * t - Center).normalized;
                return Math.Max(0f, t);
            }
            if (Closed && Contains(o)) return 0f;
            float best = -1f;
            for (int i = 0; i < SegmentCount; i++)
            {
                Segment(i, out var a, out var e);
                Vector2 s = e - a;
                float den = Cross(d, s);
                if (Math.Abs(den) < 1e-12f) continue;
                Vector2 ao = a - o;
                float t = Cross(ao, s) / den;
                float u = Cross(ao, d) / den;
                if (t >= 0f && u >= 0f && u <= 1f && (best < 0f || t < best))
                {
                    best = t;
                    Vector2 n = new Vector2(-s.y, s.x).normalized;
                    normal = Vector2.Dot(n, d) > 0f ? -n : n;
                }
            }
            return best;
        }

        private static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        private static float SegDistSq(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float l = ab.sqrMagnitude;
            float t = l > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / l) : 0f;
            return (a + ab * t - p).sqrMagnitude;
        }

        private static bool SegmentsIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(b - a, c - a), d2 = Cross(b - a, d - a), d3 = Cross(d - c, a - c), d4 = Cross(d - c, b - c);
            if (((d1 > 0f && d2 < 0f) || (d1 < 0f && d2 > 0f)) && ((d3 > 0f && d4 < 0f) || (d3 < 0f && d4 > 0f))) return true;
            return (d1 == 0f && OnSeg(a, b, c)) || (d2 == 0f && OnSeg(a, b, d)) || (d3 == 0f && OnSeg(c, d, a)) || (d4 == 0f && OnSeg(c, d, b));
        }

        private static bool OnSeg(Vector2 a, Vector2 b, Vector2 p) =>
            p.x >= Math.Min(a.x, b.x) && p.x <= Math.Max(a.x, b.x) && p.y >= Math.Min(a.y, b.y) && p.y <= Math.Max(a.y, b.y);
    }

    public static partial class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;

        private sealed class Contact
        {
            internal Collider2D A, B;
            internal bool Trigger;
            internal bool Seen;
        }

        private static readonly Dictionary<(int, int), Contact> _contacts = new Dictionary<(int, int), Contact>();

        internal static void StandInReset() { _contacts.Clear(); }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = Cast(origin, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => Cast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, DefaultRaycastLayers);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var circle = Shape2D.Circle(point, radius);
            var found = new List<Collider2D>();
            foreach (var c in Queryable(layerMask))
                if (c.StandInShape().Overlaps(circle)) found.Add(c);
            SortByDepth(found);
            return found.ToArray();
        }

        private static List<Collider2D> Queryable(int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (var c in LiveColliders())
            {
                int layer = c.gameObject.layer;
                if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                list.Add(c);
            }
            return list;
        }

        private static void SortByDepth(List<Collider2D> list)
        {
            var keyed = new List<(float z, int id, Collider2D c)>();
            foreach (var c in list) keyed.Add((c.transform.position.z, c.StandInId, c));
            keyed.Sort((a, b) => a.z != b.z ? a.z.CompareTo(b.z) : b.id.CompareTo(a.id));
            list.Clear();
            foreach (var k in keyed) list.Add(k.c);
        }

        private static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var result = new List<RaycastHit2D>();
            var candidates = Queryable(layerMask);
            if (direction.sqrMagnitude == 0f)
            {
                var hit = new List<Collider2D>();
                foreach (var c in candidates)
                    if (c.StandInPickable && c.StandInShape().Contains(origin)) hit.Add(c);
                SortByDepth(hit);
                foreach (var c in hit) result.Add(new RaycastHit2D(c, origin));
                return result;
            }
            Vector2 d = direction.normalized;
            SortByDepth(candidates);
            var hits = new List<(float t, int order, RaycastHit2D h)>();
            for (int i = 0; i < candidates.Count; i++)
            {
                float t = candidates[i].StandInShape().RayEnter(origin, d, out _);
                if (t < 0f || t > distance) continue;
                hits.Add((t, i, new RaycastHit2D(candidates[i], origin + d * t)));
            }
            hits.Sort((a, b) => a.t != b.t ? a.t.CompareTo(b.t) : a.order.CompareTo(b.order));
            foreach (var h in hits) result.Add(h.h);
            return result;
        }

        private static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in new List<GameObject>(StandIn.Host.SceneObjects))
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (var c in go.GetComponents<Collider2D>())
                    if (c != null && c.StandInLive) list.Add(c);
            }
            return list;
        }

        internal static bool HasEnabledJoint(GameObject go)
        {
            foreach (var j in go.GetComponents<DistanceJoint2D>())
                if (j != null && j.enabled) return true;
            return false;
        }

        private static bool HasSimulatedBody(Collider2D c)
        {
            var rb = c.attachedRigidbody;
            return rb != null && rb.simulated;
        }

        internal static void StandInStep(float dt)
        {
            foreach (var go in new List<GameObject>(StandIn.Host.SceneObjects))
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (var rb in go.GetComponents<Rigidbody2D>())
                    if (rb != null && !rb.StandInDestroyed) rb.StandInMove(dt);
            }

            var live = LiveColliders();
            var shapes = new Shape2D[live.Count];
            var boxes = new (Vector2 lo, Vector2 hi)[live.Count];
            var bodied = new bool[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                shapes[i] = live[i].StandInShape();
                boxes[i] = (shapes[i].Min, shapes[i].Max);
                bodied[i] = HasSimulatedBody(live[i]);
            }

            foreach (var c in _contacts.Values) c.Seen = false;
            var enters = new List<Contact>();
            var stays = new List<Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (!bodied[i] && !bodied[j]) continue;
                    Collider2D a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject) continue;
                    var ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    // Contacts ignore layers entirely, unlike Unity, which also filters pairs
                    // through the layer collision matrix.
                    if (boxes[i].lo.x > boxes[j].hi.x || boxes[j].lo.x > boxes[i].hi.x || boxes[i].lo.y > boxes[j].hi.y || boxes[j].lo.y > boxes[i].hi.y) continue;
                    if (!shapes[i].Overlaps(shapes[j])) continue;
                    if (a.StandInId > b.StandInId) { var t = a; a = b; b = t; }
                    var key = (a.StandInId, b.StandInId);
                    if (_contacts.TryGetValue(key, out var existing))
                    {
                        existing.Seen = true;
                        stays.Add(existing);
                    }
                    else
                    {
                        var c = new Contact { A = a, B = b, Trigger = a.isTrigger || b.isTrigger, Seen = true };
                        _contacts[key] = c;
                        enters.Add(c);
                    }
                }
            }

            var exits = new List<Contact>();
            var gone = new List<(int, int)>();
            foreach (var kv in _contacts)
                if (!kv.Value.Seen) { exits.Add(kv.Value); gone.Add(kv.Key); }
            foreach (var k in gone) _contacts.Remove(k);

            foreach (var c in exits) Send(c, "Exit");
            foreach (var c in enters) Send(c, "Enter");
            foreach (var c in stays) Send(c, "Stay");
        }

        private static void Send(Contact c, string phase)
        {
            if (c.Trigger)
            {
                string m = "OnTrigger" + phase + "2D";
                Deliver(c.A, m, c.B);
                Deliver(c.B, m, c.A);
            }
            else
            {
                string m = "OnCollision" + phase + "2D";
                Deliver(c.A, m, new Collision2D { StandInCollider = c.B });
                Deliver(c.B, m, new Collision2D { StandInCollider = c.A });
            }
        }

        private static void Deliver(Collider2D to, string method, object arg)
        {
            if (to == null || to.StandInDestroyed) return;
            var go = to.gameObject;
            if (go == null || go.StandInDestroyed) return;
            StandIn.Host.SendMessage(go, method, arg);
            // Unity also tells the object of the collider's Rigidbody2D when that sits on a parent (SliceManager's knife child).
            var rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != go && !rb.gameObject.StandInDestroyed) StandIn.Host.SendMessage(rb.gameObject, method, arg);
        }
    }
}
