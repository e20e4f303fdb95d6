// Stand-in for Unity's 2D physics (Unity is not available here): box, circle and polygon colliders
// in world space, layers by name (the host's project settings), the layer collision matrix, the
// overlap and ray queries, and OnTriggerEnter2D/Stay2D/Exit2D after each fixed step for overlapping
// pairs with a trigger and a simulated Rigidbody2D. Bodies are not moved by forces; scripts and the
// pathfinding stand-in move them. Written from Unity's documented behaviour for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly string[] s_Names = new string[32];
        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public sealed class Rigidbody2D : Component
    {
        public bool simulated = true;
        /// <summary>
        /// No shown code reads bodyType, so Kinematic and Static bodies behave like Dynamic ones
        /// here. In Unity the body type decides whether gravity and forces move the body.
        /// </summary>
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

        internal IEnumerable<Collider2D> Attached() { return Engine.Active_Components<Collider2D>().Where(c => c.attachedRigidbody == this); }

        public bool IsTouching(Collider2D collider) { return Attached().Any(c => c.IsTouching(collider)); }
        public bool OverlapPoint(Vector2 point) { return Attached().Any(c => c.OverlapPoint(point)); }
        public int OverlapCollider(ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            foreach (var own in Attached())
            {
                foreach (var other in Physics2D.Overlapping(own, contactFilter)) if (!results.Contains(other)) results.Add(other);
            }
            return results.Count;
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false;
            layerMask = -1;
            return this;
        }
        internal bool Accepts(Collider2D c)
        {
            if (c.isTrigger && !useTriggers) return false;
            return !useLayerMask || (layerMask.value & (1 << c.gameObject.layer)) != 0;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(true); } }

        /// <summary>The collider's outline in world space; null for a circle.</summary>
        internal abstract Vector2[] World_Polygon();
        internal virtual bool Circle(out Vector2 center, out float radius) { center = default; radius = 0f; return false; }

        public Bounds bounds
        {
            get
            {
                if (Circle(out var c, out var r)) return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2f * r, 2f * r, 0f));
                var points = World_Polygon();
                if (points.Length == 0) return new Bounds(transform.position, Vector3.zero);
                var b = new Bounds(points[0], Vector3.zero);
                foreach (var p in points) b.Encapsulate(p);
                b.center = new Vector3(b.center.x, b.center.y, transform.position.z);
                return b;
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            if (Circle(out var c, out var r)) return (point - c).sqrMagnitude <= r * r;
            return Geometry.Inside(point, World_Polygon());
        }

        /// <summary>
        /// This tests the shapes as they are at the moment of the call. Unity answers from the
        /// contacts found in the last physics update, so a move made since then is not seen there.
        /// </summary>
        public bool IsTouching(Collider2D collider)
        {
            // Contacts exist only between layers the collision matrix lets collide.
            return collider != null && collider != this && isActiveAndEnabled && collider.isActiveAndEnabled
                && !Physics2D.GetIgnoreLayerCollision(gameObject.layer, collider.gameObject.layer) && Geometry.Overlap(this, collider);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2[] World_Polygon()
        {
            var h = size * 0.5f;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(-h.x, h.y), new Vector2(h.x, h.y), new Vector2(h.x, -h.y) }
                .Select(p => (Vector2)transform.TransformPoint(offset + p)).ToArray();
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2[] World_Polygon() { return new Vector2[0]; }
        internal override bool Circle(out Vector2 center, out float radius)
        {
            center = transform.TransformPoint(offset);
            var scale = transform.lossyScale;
            radius = this.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            return true;
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, -0.5f) };
        internal override Vector2[] World_Polygon() { return points.Select(p => (Vector2)transform.TransformPoint(offset + p)).ToArray(); }
    }

    public sealed class CompositeCollider2D : Collider2D
    {
        /// <summary>
        /// A composite collider has no outline here, so it never overlaps anything, never contains
        /// a point and is never hit by a query. In Unity it takes the merged shape of the colliders
        /// that feed into it.
        /// </summary>
        internal override Vector2[] World_Polygon() { return new Vector2[0]; }
    }

    internal static class Geometry
    {
        public static bool Inside(Vector2 p, Vector2[] polygon)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                var a = polygon[i];
                var b = polygon[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside || On_Edge(p, polygon);
        }

        static bool On_Edge(Vector2 p, Vector2[] polygon)
        {
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                if (Distance_To_Segment(p, polygon[j], polygon[i]) < 1e-5f) return true;
            }
            return false;
        }

        public static float Distance_To_Segment(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a;
            float length = ab.sqrMagnitude;
            float t = length > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / length) : 0f;
            return Vector2.Distance(p, a + ab * t);
        }

        static bool Segments_Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float Cross(Vector2 o, Vector2 p, Vector2 q) => (p.x - o.x) * (q.y - o.y) - (p.y - o.y) * (q.x - o.x);
            float d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }

        public static bool Circle_Polygon(Vector2 center, float radius, Vector2[] polygon)
        {
            if (polygon.Length == 0) return false;
            if (Inside(center, polygon)) return true;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                if (Distance_To_Segment(center, polygon[j], polygon[i]) <= radius) return true;
            }
            return false;
        }

        public static bool Polygon_Polygon(Vector2[] a, Vector2[] b)
        {
            if (a.Length == 0 || b.Length == 0) return false;
            if (a.Any(p => Inside(p, b)) || b.Any(p => Inside(p, a))) return true;
            for (int i = 0, j = a.Length - 1; i < a.Length; j = i++)
            {
                for (int k = 0, l = b.Length - 1; k < b.Length; l = k++)
                {
                    if (Segments_Cross(a[j], a[i], b[l], b[k])) return true;
                }
            }
            return false;
        }

        public static bool Overlap(Collider2D x, Collider2D y)
        {
            bool x_circle = x.Circle(out var xc, out var xr);
            bool y_circle = y.Circle(out var yc, out var yr);
            if (x_circle && y_circle) return (xc - yc).sqrMagnitude <= (xr + yr) * (xr + yr);
            if (x_circle) return Circle_Polygon(xc, xr, y.World_Polygon());
            if (y_circle) return Circle_Polygon(yc, yr, x.World_Polygon());
            return Polygon_Polygon(x.World_Polygon(), y.World_Polygon());
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static bool queriesHitTriggers { get; set; } = true;
        static readonly bool[,] s_Ignore = new bool[32, 32];
        static readonly HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            Array.Clear(s_Ignore, 0, s_Ignore.Length);
            s_Touching.Clear();
            queriesHitTriggers = true;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer2 < 0 || layer1 > 31 || layer2 > 31) throw new ArgumentException("Layer numbers must be between 0 and 31.");
            s_Ignore[layer1, layer2] = s_Ignore[layer2, layer1] = ignore;
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_Ignore[layer1, layer2]; }

        static IEnumerable<Collider2D> Candidates(int layer_mask)
        {
            return Engine.Active_Components<Collider2D>().Where(c => (layer_mask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger)
                                                                     && (c.attachedRigidbody == null || c.attachedRigidbody.simulated));
        }

        internal static IEnumerable<Collider2D> Overlapping(Collider2D own, ContactFilter2D filter)
        {
            return Engine.Active_Components<Collider2D>().Where(c => c != own && filter.Accepts(c)
                                                                     && c.attachedRigidbody != own.attachedRigidbody && Geometry.Overlap(own, c)).ToList();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            // When several colliders contain the point, this returns the first in the engine's
            // component order. Unity returns the one with the lowest Z coordinate.
            return Candidates(layerMask).FirstOrDefault(c => c.OverlapPoint(point));
        }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Candidates(layerMask).Where(c => c.Circle(out var cc, out var cr)
                                                   ? (cc - point).sqrMagnitude <= (cr + radius) * (cr + radius)
                                                   : Geometry.Circle_Polygon(point, radius, c.World_Polygon())).ToArray();
        }
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var rotation = Quaternion.Euler(0f, 0f, angle);
            var h = size * 0.5f;
            var box = new[] { new Vector2(-h.x, -h.y), new Vector2(-h.x, h.y), new Vector2(h.x, h.y), new Vector2(h.x, -h.y) }
                .Select(p => point + (Vector2)(rotation * p)).ToArray();
            return Candidates(layerMask).Where(c => c.Circle(out var cc, out var cr) ? Geometry.Circle_Polygon(cc, cr, box)
                                                                                      : Geometry.Polygon_Polygon(box, c.World_Polygon())).ToArray();
        }

        /// <summary>The first collider along the ray; a zero direction tests the origin point only.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            if (direction == Vector2.zero)
            {
                var at = OverlapPoint(origin, layerMask);
                return new RaycastHit2D { collider = at };
            }
            var dir = direction.normalized;
            float max = float.IsInfinity(distance) ? 10000f : distance;
            // The ray is tested as points 0.05 apart from the origin up to max. A collider that
            // fits between two samples can be missed, and an infinite distance stops at 10000
            // units. Unity casts the ray continuously.
            const float step = 0.05f;
            for (float travelled = 0f; travelled <= max; travelled += step)
            {
                var p = origin + dir * travelled;
                var hit = OverlapPoint(p, layerMask);
                // The hit carries only its collider. Unity's RaycastHit2D also reports point,
                // normal, distance and fraction.
                if (hit != null) return new RaycastHit2D { collider = hit };
            }
            return default(RaycastHit2D);
        }

        /// <summary>After each fixed step: the trigger messages of overlapping pairs.</summary>
        internal static void Simulate_Step()
        {
            var colliders = Engine.Active_Components<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // Pairs without a trigger are skipped, so OnCollisionEnter2D,
                    // OnCollisionStay2D and OnCollisionExit2D are never sent, unlike in Unity.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (s_Ignore[a.gameObject.layer, b.gameObject.layer]) continue;
                    var ra = a.attachedRigidbody;
                    var rb = b.attachedRigidbody;
                    if ((ra == null || !ra.simulated) && (rb == null || !rb.simulated)) continue;
                    if ((ra != null && !ra.simulated) || (rb != null && !rb.simulated)) continue;
                    if (ra != null && ra == rb) continue;
                    if (Geometry.Overlap(a, b)) now.Add((a, b));
                }
            }
            foreach (var pair in now)
            {
                string message = s_Touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(pair.Item1, message, pair.Item2);
                Send(pair.Item2, message, pair.Item1);
            }
            foreach (var pair in s_Touching.Where(p => !now.Contains(p)).ToList())
            {
                Send(pair.Item1, "OnTriggerExit2D", pair.Item2);
                Send(pair.Item2, "OnTriggerExit2D", pair.Item1);
            }
            s_Touching.Clear();
            s_Touching.UnionWith(now);
        }

        static void Send(Collider2D to, string message, Collider2D other)
        {
            if (to == null || other == null) return;
            var targets = new List<GameObject> { to.gameObject };
            var body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
            {
                foreach (var behaviour in go.GetComponents<MonoBehaviour>())
                {
                    Engine.Send(behaviour, message, other);
                }
            }
        }
    }
}
