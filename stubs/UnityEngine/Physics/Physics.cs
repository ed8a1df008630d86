// Stand-in for the Unity engine's UnityEngine.Physics: queries against collider bounds, and trigger/collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        public static bool queriesHitTriggers = true;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // The layer collision matrix: pairs of layers whose colliders never touch.
        static readonly bool[,] ignored_layers = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => ignored_layers[layer1, layer2] = ignored_layers[layer2, layer1] = ignore;

        static List<Collider> live_colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.live).ToList();

        /// <summary>
        /// Every collider is tested by its world bounds box rather than its real shape as in Unity,
        /// so hits on a sphere or a rotated box land on box faces, and a sphere cast sweeps a box
        /// grown by the radius instead of a sphere.
        /// </summary>
        static List<RaycastHit> cast(Vector3 origin, Vector3 direction, float radius, float max_distance, int mask, bool hit_from_inside)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return hits;
            foreach (var c in live_colliders())
            {
                if ((mask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers)) continue;
                Bounds b = c.bounds;
                if (radius > 0f) b.Expand(radius * 2f);
                if (!b.ray_span(origin, d, out float enter, out _, out int axis)) continue;
                if (enter < 0f)
                {
                    if (hit_from_inside) hits.Add(new RaycastHit { collider = c, distance = 0f, point = Vector3.zero, normal = -d });
                    continue;
                }
                if (enter > max_distance) continue;
                Vector3 n = Vector3.zero;
                n[axis] = d[axis] > 0f ? -1f : 1f;
                hits.Add(new RaycastHit { collider = c, distance = enter, point = origin + d * enter - n * radius, normal = n });
            }
            // Hits come back nearest first here, while Unity leaves the order of RaycastAll and
            // SphereCastAll results undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = cast(origin, direction, 0f, maxDistance, layerMask, false);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layermask = DefaultRaycastLayers)
            => cast(origin, direction, 0f, maxDistance, layermask, false).ToArray();

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => cast(ray.origin, ray.direction, radius, maxDistance, layerMask, true).ToArray();

        // Pairs of colliders that overlapped at the last step, keyed by their instance ids.
        class Contact { public Collider a, b; public int va, vb; public bool trigger; }
        static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

        // For the host: forget every contact, as when a new scene starts.
        internal static void reset_contacts() => contacts.Clear();

        // Called by the host after each fixed step's FixedUpdate calls.
        internal static void simulate_step()
        {
            var cols = live_colliders();
            var boxes = cols.Select(c => c.bounds).ToList();
            var bodies = cols.Select(c => c.attachedRigidbody).ToList();
            var has_body = bodies.Select(r => (object)r != null).ToList();
            var now = new Dictionary<(int, int), Contact>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (!has_body[i] && !has_body[j]) continue;
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra != null && ra == rb || ignored_layers[a.gameObject.layer, b.gameObject.layer]) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool ok = trigger ? (ra != null || rb != null) : ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic));
                    // Contacts are also judged by bounds boxes, so two colliders count as touching
                    // whenever their boxes meet, even where Unity's shape tests would find a gap
                    // between them.
                    if (!ok || !boxes[i].Intersects(boxes[j])) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    var key = ia < ib ? (ia, ib) : (ib, ia);
                    now[key] = new Contact { a = a, b = b, va = a.shape_version, vb = b.shape_version, trigger = trigger };
                }

            var old = contacts;
            contacts = now;
            foreach (var kv in old)
            {
                var c = kv.Value;
                if (now.TryGetValue(kv.Key, out var n) && n.va == c.va && n.vb == c.vb) continue;
                // Deactivating or disabling a collider while it overlaps sends no exit message.
                if (c.a.live && c.b.live && c.a.shape_version == c.va && c.b.shape_version == c.vb)
                    send(c, c.trigger ? "OnTriggerExit" : "OnCollisionExit");
            }
            foreach (var kv in now)
            {
                bool stay = old.TryGetValue(kv.Key, out var o) && o.va == kv.Value.va && o.vb == kv.Value.vb;
                string kind = kv.Value.trigger ? "OnTrigger" : "OnCollision";
                send(kv.Value, kind + (stay ? "Stay" : "Enter"));
            }
        }

        static void send(Contact c, string message)
        {
            if (c.a == null || c.b == null) return;
            Vector3 va = c.a.attachedRigidbody != null ? c.a.attachedRigidbody.velocity : Vector3.zero;
            Vector3 vb = c.b.attachedRigidbody != null ? c.b.attachedRigidbody.velocity : Vector3.zero;
            object to_a = c.trigger ? c.b : new Collision(c.b, va - vb);
            object to_b = c.trigger ? c.a : new Collision(c.a, vb - va);
            deliver(c.a, message, to_a);
            deliver(c.b, message, to_b);
        }

        // Unity sends the message to the collider's object and to its rigidbody's object when that is another one.
        static void deliver(Collider self, string message, object arg)
        {
            if (self == null) return;
            var go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
