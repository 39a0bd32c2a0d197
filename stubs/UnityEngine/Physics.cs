// Stand-in for the Unity engine (UnityEngine): box colliders, rigidbodies (not simulated), ray and sphere casts, trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Bounds here ignore rotation: the box is the scaled size around the scaled center and
        /// always stays axis-aligned. In Unity, the bounds of a rotated box enclose its turned
        /// corners, and casts hit the oriented box.
        /// </summary>
        public Bounds bounds
        {
            get { var t = transform; var s = t.lossyScale; return new Bounds(t.position + Vector3.Scale(s, center), Vector3.Scale(Vector3.Abs(s), size)); }
        }
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.par) { var r = t.go.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal bool Active => enabled && !destroyed && go.Live;
    }
    public class BoxCollider : Collider { }
    /// <summary>
    /// A MeshCollider is only a box of center and size here, unlike Unity, where it takes the shape
    /// of its mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { if (collider == null) return null; var r = collider.attachedRigidbody; return r != null ? r.transform : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Nearest(Sweep(ray.origin, ray.direction, 0f, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Nearest(Sweep(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Sweep(origin, direction.normalized, radius, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();

        static bool Nearest(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = default;
            foreach (var h in hits) if (hit.collider == null || h.distance < hit.distance) hit = h;
            return hit.collider != null;
        }

        static List<RaycastHit> Sweep(Vector3 o, Vector3 d, float r, float max, int mask, QueryTriggerInteraction q, bool all)
        {
            var res = new List<RaycastHit>();
            if (d.sqrMagnitude < 0.5f) return res;
            for (int i = 0; i < Engine.comps.Count; i++)
            {
                if (!(Engine.comps[i] is Collider c) || !c.Active || ((1 << c.go.layer) & mask) == 0 || (c.isTrigger && q == QueryTriggerInteraction.Ignore)) continue;
                var b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                bool inside = r > 0f ? (b.Closest(o) - o).sqrMagnitude < r * r
                    : o.x > lo.x && o.x < hi.x && o.y > lo.y && o.y < hi.y && o.z > lo.z && o.z < hi.z;
                if (inside)
                {
                    if (all) res.Add(new RaycastHit { point = Vector3.zero, normal = -d, distance = 0f, collider = c });
                    continue;
                }
                var e = new Vector3(r, r, r);
                if (Slab(o, d, lo - e, hi + e, out float t, out Vector3 n) && t <= max)
                    res.Add(new RaycastHit { point = r > 0f ? b.Closest(o + d * t) : o + d * t, normal = n, distance = t, collider = c });
            }
            return res;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float tmin, out Vector3 n)
        {
            tmin = float.NegativeInfinity; n = default;
            float tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i];
                if (Math.Abs(di) < 1e-9f) { if (oi < lo[i] || oi > hi[i]) return false; continue; }
                float t1 = ((di > 0f ? lo[i] : hi[i]) - oi) / di, t2 = ((di > 0f ? hi[i] : lo[i]) - oi) / di;
                if (t1 > tmin) { tmin = t1; axis = i; sign = di > 0f ? -1f : 1f; }
                if (t2 < tmax) tmax = t2;
            }
            if (axis < 0 || tmin > tmax || tmin < 0f) return false;
            n = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            return true;
        }

        static readonly List<(Collider, Collider)> pairs = new List<(Collider, Collider)>();
        internal static void Clear() => pairs.Clear();

        /// <summary>
        /// Trigger and collision messages go out here even when neither collider has a Rigidbody,
        /// unlike Unity, which needs a Rigidbody on one side. Touching solid pairs get
        /// OnCollisionStay every step but never OnCollisionEnter or OnCollisionExit.
        /// </summary>
        internal static void Step()
        {
            var cs = new List<Collider>(); var bs = new List<Bounds>(); var rbs = new List<Rigidbody>();
            foreach (var c in Engine.comps)
                if (c is Collider k && k.Active) { cs.Add(k); bs.Add(k.bounds); rbs.Add(k.attachedRigidbody); }
            var now = new List<(Collider, Collider)>(); var stay = new List<(Collider, Collider)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    if (!bs[i].Intersects(bs[j]) || (rbs[i] != null && ReferenceEquals(rbs[i], rbs[j]))) continue;
                    if (cs[i].isTrigger || cs[j].isTrigger) now.Add((cs[i], cs[j])); else stay.Add((cs[i], cs[j]));
                }
            var nowSet = new HashSet<(Collider, Collider)>(now); var oldSet = new HashSet<(Collider, Collider)>(pairs);
            var exits = pairs.FindAll(p => !nowSet.Contains(p) && p.Item1.Active && p.Item2.Active);
            var enters = now.FindAll(p => !oldSet.Contains(p));
            pairs.Clear(); pairs.AddRange(now);
            foreach (var (a, b) in exits) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
            foreach (var (a, b) in enters) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
            foreach (var (a, b) in stay) { Send(a, "OnCollisionStay", new Collision(b)); Send(b, "OnCollisionStay", new Collision(a)); }
        }

        static void Send(Collider self, string msg, object arg)
        {
            To(self.go, msg, arg);
            var r = self.attachedRigidbody;
            if (r != null && r.go != self.go) To(r.go, msg, arg);
        }
        static void To(GameObject g, string msg, object arg)
        {
            if (!g.Live) return;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m && m.awoken && !m.destroyed && !m.dying) Engine.Send(m, msg, arg);
        }
    }
}
