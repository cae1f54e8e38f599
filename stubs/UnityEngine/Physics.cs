// Stand-in for the Unity engine (UnityEngine.dll): 2D physics (rigidbodies, circle, box and polygon
// colliders, trigger messages, the point raycast, layers) and the 3D boxes of the menu pond.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// The force changes velocity at once and ignores mass, whereas Unity divides it by the
        /// body's mass and applies it in the next physics step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        // The collider's outline in world space; a circle gives its centre and radius instead.
        internal virtual Vector2[] Outline() { return new Vector2[0]; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2[] Outline()
        {
            float x = size.x / 2, y = size.y / 2;
            return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) }
                .Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Vector2[] Outline() { return points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray(); }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { return Array.IndexOf(Host.layers, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { touching.Clear(); }

        static bool Live(Collider2D c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        internal static List<T> All<T>() where T : Component
        {
            return Host.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        // The overlapping pairs, one of them a trigger, each in a fixed order.
        internal static HashSet<(T, T)> Pairs<T>(List<T> colliders, Func<T, bool> trigger, Func<T, T, bool> overlap) where T : Component
        {
            var pairs = new HashSet<(T, T)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((trigger(colliders[i]) || trigger(colliders[j])) && overlap(colliders[i], colliders[j]))
                        pairs.Add(colliders[i].id < colliders[j].id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
            return pairs;
        }

        internal static void Step(float dt)
        {
            // Bodies move only by their velocity, with no gravity, drag or collision response;
            // Unity's physics step adds gravity to dynamic bodies and pushes solid colliders
            // apart.
            foreach (var body in All<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * dt);
            // Pairs here need no Rigidbody2D, and solid pairs send no collision messages, while
            // Unity sends trigger messages only when one of the two colliders has a Rigidbody2D.
            var now = Pairs(All<Collider2D>().Where(c => c.enabled).ToList(), c => c.isTrigger, Overlap);
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                Tell(pair, "OnTriggerExit2D");
            // A collider disabled by an earlier message of this step gets no more messages.
            foreach (var pair in now.ToList())
                if (Live(pair.Item1) && Live(pair.Item2)) Tell(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else now.Remove(pair);
            touching = now;
        }

        internal static void Tell<T>((T a, T b) pair, string message) where T : Component
        {
            if (pair.a && pair.a.gameObject.activeInHierarchy) Life.Send(pair.a.gameObject, message, pair.b, true, false);
            if (pair.b && pair.b.gameObject.activeInHierarchy) Life.Send(pair.b.gameObject, message, pair.a, true, false);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return (ca.Center - cb.Center).magnitude < ca.WorldRadius + cb.WorldRadius;
            if (a is CircleCollider2D c1) return CircleTouches(c1, b.Outline());
            if (b is CircleCollider2D c2) return CircleTouches(c2, a.Outline());
            return Overlap(a.Outline(), b.Outline());
        }

        internal static bool Overlap(Vector2[] p, Vector2[] q)
        {
            if (p.Length == 0 || q.Length == 0) return false;
            if (Inside(p[0], q) || Inside(q[0], p)) return true;
            for (int i = 0; i < p.Length; i++)
                for (int j = 0; j < q.Length; j++)
                    if (Cross(p[i], p[(i + 1) % p.Length], q[j], q[(j + 1) % q.Length])) return true;
            return false;
        }

        static bool CircleTouches(CircleCollider2D c, Vector2[] outline)
        {
            if (outline.Length == 0) return false;
            Vector2 o = c.Center;
            if (Inside(o, outline)) return true;
            for (int i = 0; i < outline.Length; i++)
                if (SegmentDistance(o, outline[i], outline[(i + 1) % outline.Length]) < c.WorldRadius) return true;
            return false;
        }

        static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = ab.x * ab.x + ab.y * ab.y;
            float t = len == 0 ? 0 : Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len);
            return (a + ab * t - p).magnitude;
        }

        static float Side(Vector2 a, Vector2 b, Vector2 p) { return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x); }
        static bool Cross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            return Side(a, b, c) * Side(a, b, d) < 0 && Side(c, d, a) * Side(c, d, b) < 0;
        }

        static bool Inside(Vector2 p, Vector2[] polygon)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
                if ((polygon[i].y > p.y) != (polygon[j].y > p.y)
                    && p.x < (polygon[j].x - polygon[i].x) * (p.y - polygon[i].y) / (polygon[j].y - polygon[i].y) + polygon[i].x)
                    inside = !inside;
            return inside;
        }

        static bool Contains(Collider2D c, Vector2 p)
        {
            return c is CircleCollider2D circle ? (circle.Center - p).magnitude <= circle.WorldRadius : Inside(p, c.Outline());
        }

        // The game casts along forward, which is zero in 2D, to ask what lies under a point: the
        // hit is the collider on the mask that holds the origin, the one nearest the camera first.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~(1 << 2))
        {
            var hit = All<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && Contains(c, origin))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit, point = origin };
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Where the ray enters this box, in the box's own axes, or -1.
        internal float Enter(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float near = 0, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (Math.Abs(os[i]) > half[i]) return -1; continue; }
                float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        internal Vector2[] Outline()
        {
            float x = size.x / 2, y = size.y / 2;
            return new[] { new Vector3(-x, -y), new Vector3(x, -y), new Vector3(x, y), new Vector3(-x, y) }
                .Select(p => (Vector2)transform.TransformPoint(p + center)).ToArray();
        }
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Reset() { touching.Clear(); }

        static List<BoxCollider> Boxes() { return Physics2D.All<BoxCollider>().Where(b => b.enabled).ToList(); }

        internal static void Step(float dt)
        {
            // No gravity is applied here, unlike Unity's Rigidbody, whose useGravity is on by
            // default.
            foreach (var body in Physics2D.All<Rigidbody>()) body.transform.position += body.velocity * dt;
            var now = Physics2D.Pairs(Boxes(), b => b.isTrigger, Overlap);
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Physics2D.Tell(pair, "OnTriggerExit");
            // Only enter and exit are sent, while Unity also sends OnTriggerStay on every physics
            // step that a pair keeps touching.
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Physics2D.Tell(pair, "OnTriggerEnter");
            touching = now;
        }

        // Boxes overlap where their outlines in the plane do and their depths meet.
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            float az = a.transform.TransformPoint(a.center).z, bz = b.transform.TransformPoint(b.center).z;
            if (Math.Abs(az - bz) > (Math.Abs(a.size.z * a.transform.lossyScale.z) + Math.Abs(b.size.z * b.transform.lossyScale.z)) / 2) return false;
            return Physics2D.Overlap(a.Outline(), b.Outline());
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (var box in Boxes())
            {
                // A ray that starts inside a box hits it here at distance zero, while Unity's
                // raycasts skip colliders that hold the ray's origin.
                float t = box.Enter(ray);
                if (t < 0) continue;
                Vector3 point = ray.origin + ray.direction * t;
                float distance = t;
                if (distance <= maxDistance && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { collider = box, point = point, distance = distance };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
