// Stand-in for the Unity engine, written for this project: colliders, layers, Physics.Raycast and the trigger pass.
// Shapes live in the ground plane: a SphereCollider is a sphere, a CapsuleCollider an upright cylinder (its radius in
// x/z, its height along y). Triggers compare only x/z distances. For a ground the raycast can hit, scene builders use a
// CapsuleCollider with a big radius and height 0 (a flat disc at the object's y) on the "Character" layer.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
        internal Vector3 WorldCenter => transform.position + Vector3.Scale(LocalCenter, transform.lossyScale);
        internal float WorldRadius
        {
            get { var s = transform.lossyScale; return LocalRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)); }
        }
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual float LocalRadius => 0f;
        // Distance along the (normalised) ray to the first surface point, or -1 (a ray starting inside hits nothing).
        internal virtual float Cast(Ray r) => -1f;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        internal override Vector3 LocalCenter => center;
        internal override float LocalRadius => radius;

        internal override float Cast(Ray r)
        {
            Vector3 oc = r.origin - WorldCenter, d = r.direction;
            float rr = WorldRadius, b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - rr * rr, disc = b * b - c;
            if (c < 0 || disc < 0) return -1f;
            float t = -b - Mathf.Sqrt(disc);
            return t >= 0 ? t : -1f;
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }
        internal override Vector3 LocalCenter => center;
        internal override float LocalRadius => radius;

        internal override float Cast(Ray r)
        {
            Vector3 c = WorldCenter, o = r.origin, d = r.direction;
            float rr = WorldRadius, half = height * Mathf.Abs(transform.lossyScale.y) / 2, top = c.y + half, bottom = c.y - half;
            float ox = o.x - c.x, oz = o.z - c.z;
            if (ox * ox + oz * oz < rr * rr && o.y > bottom && o.y < top) return -1f;
            float best = -1f;
            if (d.y != 0)
                foreach (float y in new[] { top, bottom })
                {
                    float t = (y - o.y) / d.y, px = ox + d.x * t, pz = oz + d.z * t;
                    if (t >= 0 && px * px + pz * pz <= rr * rr && (best < 0 || t < best)) best = t;
                }
            float a = d.x * d.x + d.z * d.z, b = ox * d.x + oz * d.z, disc = b * b - a * (ox * ox + oz * oz - rr * rr);
            if (a > 0 && disc >= 0)
            {
                float t = (-b - Mathf.Sqrt(disc)) / a, py = o.y + d.y * t;
                if (t >= 0 && py >= bottom && py <= top && (best < 0 || t < best)) best = t;
            }
            return best;
        }
    }

    public struct Ray
    {
        Vector3 m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Character" };
        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
    }

    public class Physics
    {
        // The nearest live collider on the mask along the ray, within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (var go in Host.SceneObjects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.GetComponents<Collider>())
                {
                    float t = c.enabled ? c.Cast(ray) : -1f;
                    if (t < 0 || t > maxDistance || t >= best) continue;
                    best = t;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
                => ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)
                || ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1);
            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());

        // Once a frame: pairs with a trigger that start overlapping get OnTriggerEnter on both objects, pairs that stop
        // get OnTriggerExit. As in Unity, a pair ended by a destroy, deactivation or disable gets no Exit.
        internal static void TriggerPass(List<Collider> cs)
        {
            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
                    Vector3 pa = a.WorldCenter, pb = b.WorldCenter;
                    float dx = pa.x - pb.x, dz = pa.z - pb.z, r = a.WorldRadius + b.WorldRadius;
                    if (dx * dx + dz * dz < r * r) now.Add((a, b));
                }
            foreach (var p in now)
                if (!touching.Contains(p)) Send("OnTriggerEnter", p);
            foreach (var p in touching)
                if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Send("OnTriggerExit", p);
            touching = now;
        }

        internal static void ResetTriggers() => touching.Clear();

        static void Send(string message, (Collider a, Collider b) p)
        {
            if (p.a.Live && p.b.Live) p.a.gameObject.Notify(message, p.b);
            if (p.a.Live && p.b.Live) p.b.gameObject.Notify(message, p.a);
        }
    }
}
