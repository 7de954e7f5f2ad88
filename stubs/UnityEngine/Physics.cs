// Stand-in for the engine's physics, as plain geometry: every collider is an axis-aligned box in
// world space; rays, overlaps and trigger/collision enter and exit messages are worked out on
// those boxes. No forces, no layer collision matrix.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Enemy", "Obstacle", "", "ObstacleConst", "BulletEnemy", "BulletPlayer", "", "Border" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        protected abstract Vector3 LocalSize { get; }
        protected abstract Vector3 LocalCenter { get; }

        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
                // The box is only moved and scaled, never turned with the transform's rotation,
                // while Unity's bounds enclose the rotated collider.
                return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody != null) return t.rigidbody;
                return null;
            }
        }

        /// <summary>Where the ray enters this collider's box within maxDistance; a ray starting inside misses.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Bounds b = bounds;
            float enter = 0, exit = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (o[i] < min[i] || o[i] > max[i]) inside = false;
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (inside || enter > exit || enter > maxDistance) return false;
            hitInfo = new RaycastHit { collider = this, distance = enter, point = ray.origin + ray.direction * enter };
            return true;
        }

        internal bool Live { get { return enabled && !destroyed && !gameObject.isAsset && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2; } }
        protected override Vector3 LocalSize { get { return size; } }
        protected override Vector3 LocalCenter { get { return center; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is treated as the box around it, so its corners count for hits and overlaps,
        /// unlike Unity's true sphere.
        /// </summary>
        protected override Vector3 LocalSize { get { return Vector3.one * 2 * radius; } }
        protected override Vector3 LocalCenter { get { return center; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        /// <summary>0 is the x axis, 1 the y axis, 2 the z axis.</summary>
        public int direction = 1;
        /// <summary>
        /// The capsule likewise becomes its enclosing box, with its long side set to max(height, 2
        /// × radius). Unity tests the true capsule shape.
        /// </summary>
        protected override Vector3 LocalSize
        {
            get
            {
                Vector3 s = Vector3.one * 2 * radius;
                float length = Math.Max(height, 2 * radius);
                if (direction == 0) s.x = length; else if (direction == 1) s.y = length; else s.z = length;
                return s;
            }
        }
        protected override Vector3 LocalCenter { get { return center; } }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders()
        {
            return Engine.SceneObjects().SelectMany(go => go.components.OfType<Collider>()).Where(c => c.Live).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, ~(1 << 2)); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, ~(1 << 2)); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }
        /// <summary>The nearest collider in the mask that the ray enters within the distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            bool found = false;
            foreach (Collider c in Colliders())
            {
                RaycastHit hit;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, distance) && hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Distance(c.bounds, position) <= radius).ToArray();
        }

        static float Distance(Bounds b, Vector3 p)
        {
            float dx = Math.Max(0, Math.Max(b.min.x - p.x, p.x - b.max.x));
            float dy = Math.Max(0, Math.Max(b.min.y - p.y, p.y - b.max.y));
            float dz = Math.Max(0, Math.Max(b.min.z - p.z, p.z - b.max.z));
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
        }

        /// <summary>One fixed step: velocities move their objects, then contacts start and end.</summary>
        internal static void Step(ref HashSet<long> contacts)
        {
            foreach (Rigidbody body in Engine.SceneObjects().Where(go => go.activeInHierarchy).Select(go => go.rigidbody).Where(r => r != null).ToList())
                if (!body.isKinematic && body.velocity != Vector3.zero) body.transform.position += body.velocity * Time.fixedDeltaTime;

            List<Collider> all = Colliders().ToList();
            Dictionary<Collider, Rigidbody> bodies = all.ToDictionary(c => c, c => c.attachedRigidbody);
            Dictionary<Collider, Bounds> boxes = all.ToDictionary(c => c, c => c.bounds);
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                if (bodies[a] == null) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    Collider b = all[j];
                    // A contact is recorded for every overlapping pair where at least one collider
                    // has a rigidbody. So a solid pair whose only bodies are kinematic still gets
                    // OnCollision messages, which Unity does not send for such pairs.
                    if (i == j || (bodies[b] != null && j < i) || bodies[a] == bodies[b] || !Overlap(boxes[a], boxes[b])) continue;
                    long key = Key(a, b);
                    now.Add(key);
                    pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
                    if (!contacts.Contains(key)) entered.Add(pairs[key]);
                }
            }
            foreach (KeyValuePair<Collider, Collider> p in entered) Exchange(p.Key, p.Value, "Enter");
            foreach (long key in contacts.Where(k => !now.Contains(k)).ToList())
            {
                Collider a, b;
                if (lastPairs.TryGetValue(key, out KeyValuePair<Collider, Collider> p) && (a = p.Key).Live && (b = p.Value).Live) Exchange(a, b, "Exit");
            }
            contacts = now;
            lastPairs = pairs;
            foreach (KeyValuePair<Collider, Collider> p in pairs.Values) Separate(p.Key, p.Value);
        }

        /// <summary>Moves the non-kinematic bodies of two overlapping solid colliders apart along the axis of least overlap.</summary>
        static void Separate(Collider a, Collider b)
        {
            if (a.isTrigger || b.isTrigger || !a.Live || !b.Live) return;
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            bool moveA = ra != null && !ra.isKinematic, moveB = rb != null && !rb.isKinematic;
            Bounds s = a.bounds, o = b.bounds;
            if ((!moveA && !moveB) || !Overlap(s, o)) return;
            float dx = s.center.x < o.center.x ? o.min.x - s.max.x : o.max.x - s.min.x;
            float dy = s.center.y < o.center.y ? o.min.y - s.max.y : o.max.y - s.min.y;
            // Pushes run only along x or y, never z, unlike Unity's solver, which resolves overlap
            // in three dimensions.
            Vector3 push = Math.Abs(dx) < Math.Abs(dy) ? new Vector3(dx, 0, 0) : new Vector3(0, dy, 0);
            if (moveA && moveB) push *= 0.5f;
            if (moveA) ra.transform.position += push;
            if (moveB) rb.transform.position -= push;
        }

        static Dictionary<long, KeyValuePair<Collider, Collider>> lastPairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        static long Key(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        static void Exchange(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Deliver(a, b, trigger, phase);
            Deliver(b, a, trigger, phase);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object arg = trigger ? (object)other : new Collision { collider = other };
            self.gameObject.SendMessage(message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg);
        }
    }
}
