// Stand-in for the Unity engine: colliders as axis-aligned boxes, line and sphere queries, trigger
// messages, and rigidbodies that fall until they meet a collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 min, max;
        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
        public Vector3 center { get { return (min + max) / 2; } }
        public bool Intersects(Bounds other)
        {
            return min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y
                && min.z < other.max.z && other.min.z < max.z;
        }

        internal static Bounds Around(IEnumerable<Vector3> points)
        {
            Vector3[] p = points.ToArray();
            return new Bounds(new Vector3(p.Min(v => v.x), p.Min(v => v.y), p.Min(v => v.z)),
                new Vector3(p.Max(v => v.x), p.Max(v => v.y), p.Max(v => v.z)));
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                List<Vector3> corners = new List<Vector3>();
                for (int i = 0; i < 8; i++)
                    corners.Add(transform.TransformPoint(center + Vector3.Scale(size / 2,
                        new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return Bounds.Around(corners);
            }
        }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center;
        public override Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(center);
                Vector3 s = transform.localScale;
                // The capsule is treated as a box in this stub, both here and in every query that
                // reads bounds.
                Vector3 half = new Vector3(radius * Mathf.Abs(s.x), height / 2 * Mathf.Abs(s.y), radius * Mathf.Abs(s.z));
                return new Bounds(c - half, c + half);
            }
        }

        /// <summary>Moves by speed for this frame on the ground plane.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            // The vertical part is dropped and nothing blocks the move, and the method always
            // returns true; Unity applies gravity, collides, and returns whether the controller is
            // grounded.
            transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            return true;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public bool freezeRotation;
        Vector3 velocity;
        bool resting;

        internal void Fall(List<Collider> colliders)
        {
            if (resting || (constraints & RigidbodyConstraints.FreezePositionY) != 0) return;
            velocity.y -= 9.81f * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            Collider own = GetComponent<Collider>();
            if (own == null || own.isTrigger) return;
            Collider hit = colliders.FirstOrDefault(c => c.gameObject != gameObject && !c.isTrigger && c.bounds.Intersects(own.bounds));
            if (hit == null) return;
            resting = true;
            velocity = Vector3.zero;
            if (hit.bounds.center.y < own.bounds.center.y)
                transform.position += new Vector3(0, hit.bounds.max.y - own.bounds.min.y, 0);
            Scene.Broadcast(gameObject, "OnCollisionEnter", new Collision(hit));
            Scene.Broadcast(hit.gameObject, "OnCollisionEnter", new Collision(own));
        }
    }

    public class Collision
    {
        public readonly Collider collider;
        public Collision(Collider collider) { this.collider = collider; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> builtIn = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public static int NameToLayer(string layerName)
        {
            int layer;
            if (builtIn.TryGetValue(layerName, out layer) || Host.layers.TryGetValue(layerName, out layer)) return layer;
            return -1;
        }
    }

    public static class Physics
    {
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        internal static void Reset() { touching = new HashSet<Tuple<Collider, Collider>>(); }

        static List<Collider> Colliders(int layerMask)
        {
            return Scene.Active().SelectMany(g => g.components).OfType<Collider>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders(-1).Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x),
                    Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();
        }

        /// <summary>Where the ray enters the box, as a multiple of direction; a ray that starts inside does not hit it.</summary>
        static float? Enter(Bounds b, Vector3 origin, Vector3 direction)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMin > tMax || tMin < 0) return null;
            return tMin;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            return Colliders(layerMask).Any(c => Enter(c.bounds, start, end - start) <= 1f);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 unit = direction.normalized;
            float best = maxDistance;
            // All layers are searched here, including Ignore Raycast, while Unity's Raycast
            // without a mask skips that layer.
            foreach (Collider c in Colliders(-1))
            {
                float? t = Enter(c.bounds, origin, unit);
                if (t.HasValue && t.Value <= best)
                {
                    best = t.Value;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>One physics step: falling rigidbodies, then trigger enter and exit messages.</summary>
        internal static void Step()
        {
            List<Collider> colliders = Colliders(-1);
            foreach (Rigidbody body in Scene.Active().SelectMany(g => g.components).OfType<Rigidbody>().ToList())
                body.Fall(colliders);
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Neither object needs a Rigidbody here, while Unity sends trigger messages
                    // only where at least one of the two has one.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                        now.Add(Tuple.Create(a, b));
                }
            foreach (Tuple<Collider, Collider> pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                Scene.Broadcast(pair.Item1.gameObject, "OnTriggerEnter", pair.Item2);
                Scene.Broadcast(pair.Item2.gameObject, "OnTriggerEnter", pair.Item1);
            }
            foreach (Tuple<Collider, Collider> pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (!pair.Item1 || !pair.Item2 || !pair.Item1.gameObject.activeInHierarchy || !pair.Item2.gameObject.activeInHierarchy) continue;
                Scene.Broadcast(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
                Scene.Broadcast(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
            }
            touching = now;
        }
    }
}
