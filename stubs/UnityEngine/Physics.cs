// Stand-in for part of the Unity engine: Physics (queries against collider boxes, the fixed-step simulation that
// moves rigidbodies and sends the trigger and collision messages), RaycastHit, Collision, ContactPoint.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // The nearest collider box the ray enters; boxes holding the origin are not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (Collider collider in LiveColliders(layerMask))
            {
                Bounds b = collider.bounds;
                if (b.Contains(origin) || !EnterBox(b, origin, d, out float distance, out Vector3 normal)) continue;
                if (distance > maxDistance || (found && distance >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = origin + d * distance, normal = normal, distance = distance, collider = collider };
                found = true;
            }
            return found;
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = ~0)
        {
            int count = 0;
            foreach (Collider collider in LiveColliders(layerMask))
            {
                if (count == results.Length) break;
                if ((collider.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) results[count++] = collider;
            }
            return count;
        }

        private static IEnumerable<Collider> LiveColliders(int layerMask)
        {
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0) yield return collider;
            }
        }

        // Slab test: distance to where the ray enters the box and the normal of the face it enters by.
        private static bool EnterBox(Bounds b, Vector3 o, Vector3 d, out float near, out Vector3 normal)
        {
            near = 0f;
            normal = Vector3.zero;
            float far = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1E-9f)
                {
                    if (oo[i] < lo[i] || oo[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    float[] n = new float[3];
                    n[i] = dd[i] > 0f ? -1f : 1f;
                    normal = new Vector3(n[0], n[1], n[2]);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far;
        }

        private sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2))
                    || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            }

            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }

        // Touching pairs of the last step, with whether they touched as a trigger.
        private static Dictionary<(Collider, Collider), bool> s_Pairs = new Dictionary<(Collider, Collider), bool>(new PairComparer());

        // One fixed step: moves the rigidbodies, then sends Enter/Stay/Exit for the overlapping collider pairs.
        // As in Unity a pair needs a Rigidbody on one side (a non-kinematic one unless a trigger is involved),
        // two colliders of the same Rigidbody never touch, and a pair that ends because a collider was
        // destroyed, disabled or deactivated ends silently.
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Integrate(deltaTime);

            List<Collider> colliders = new List<Collider>(LiveColliders(~0));
            Bounds[] bounds = colliders.ConvertAll(c => c.bounds).ToArray();
            Rigidbody[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
            Dictionary<(Collider, Collider), bool> pairs = new Dictionary<(Collider, Collider), bool>(new PairComparer());
            List<(Collider, Collider, bool, string)> messages = new List<(Collider, Collider, bool, string)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    pairs[(a, b)] = trigger;
                    messages.Add((a, b, trigger, s_Pairs.ContainsKey((a, b)) ? "Stay" : "Enter"));
                }
            }
            foreach (KeyValuePair<(Collider, Collider), bool> old in s_Pairs)
            {
                (Collider a, Collider b) = old.Key;
                if (!pairs.ContainsKey(old.Key) && IsLive(a) && IsLive(b)) messages.Add((a, b, old.Value, "Exit"));
            }
            s_Pairs = pairs;

            foreach ((Collider a, Collider b, bool trigger, string phase) in messages)
            {
                if (trigger)
                {
                    Send(a, "OnTrigger" + phase, b);
                    Send(b, "OnTrigger" + phase, a);
                }
                else
                {
                    Send(a, "OnCollision" + phase, new Collision(a, b));
                    Send(b, "OnCollision" + phase, new Collision(b, a));
                }
            }
        }

        private static bool IsLive(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        // To the collider's object, and to its Rigidbody's object when that is another one.
        private static void Send(Collider c, string message, object argument)
        {
            if (c == null) return;
            GameObject own = c.gameObject;
            own.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = c.attachedRigidbody;
            if (body != null && body.gameObject != own) body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        }
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public partial struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    // What one collider of a touching pair is told about the other.
    public partial class Collision
    {
        internal Collision(Collider self, Collider other)
        {
            rigidbody = other.attachedRigidbody;
            Rigidbody own = self.attachedRigidbody;
            relativeVelocity = (rigidbody != null ? rigidbody.velocity : Vector3.zero) - (own != null ? own.velocity : Vector3.zero);

            // One contact at the middle of the overlap.
            Bounds a = self.bounds, b = other.bounds;
            contacts = new[] { new ContactPoint { point = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f } };
        }

        public Rigidbody rigidbody { get; }
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
    }
}
