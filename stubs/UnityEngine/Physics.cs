// Stand-in of Unity's physics, kept plain: colliders are axis-aligned boxes; Raycast hits the nearest enabled box
// (triggers too, not the one the ray starts in); triggers report OnTriggerEnter/Exit when an enabled collider
// starts or stops overlapping an enabled trigger; rigidbodies move by their velocity (with drag) each fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var sz = Vector3.Scale(s, size);
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(s, center), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
            }
        }
    }

    public class CharacterController : BoxCollider
    {
        public CharacterController() { size = new Vector3(1, 2, 1); }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float mass = 1;
        /// <summary>
        /// Step never reads this flag, so no gravity is ever added, unlike Unity, which pulls such
        /// bodies down each fixed step.
        /// </summary>
        public bool useGravity = true;
        public void AddForce(Vector3 f) => velocity += f / mass * Time.fixedDeltaTime;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        public void AddTorque(Vector3 t) => angularVelocity += t / mass * Time.fixedDeltaTime;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.ActiveComponents().OfType<Collider>().Where(c => c.enabled).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
            Raycast(origin, direction, out _, maxDistance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default;
            float best = maxDistance;
            direction = direction.normalized;
            foreach (var c in Colliders())
            {
                var b = c.bounds;
                if (b.Contains(origin)) continue;
                float tmin = 0, tmax = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
                    float d = i == 0 ? direction.x : i == 1 ? direction.y : direction.z;
                    float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z;
                    float hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(d) < 1e-9) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (!miss && tmin <= best)
                {
                    best = tmin;
                    hit = new RaycastHit { point = origin + direction * tmin, distance = tmin, collider = c };
                }
            }
            return hit.collider != null;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in Engine.ActiveComponents().OfType<Rigidbody>().ToList())
            {
                rb.velocity = rb.velocity * Math.Max(0, 1 - rb.drag * dt);
                rb.angularVelocity = rb.angularVelocity * Math.Max(0, 1 - rb.angularDrag * dt);
                rb.transform.position += rb.velocity * dt;
                if (rb.angularVelocity.sqrMagnitude > 0)
                    rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * dt * Mathf.Rad2Deg) * rb.transform.rotation;
            }
        }

        /// Sends OnTriggerEnter/Exit to the behaviours of both objects of each pair that starts or stops overlapping.
        internal static void Triggers()
        {
            var cs = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                    if ((cs[i].isTrigger || cs[j].isTrigger) && cs[i].gameObject != cs[j].gameObject && cs[i].bounds.Intersects(cs[j].bounds))
                        now.Add((cs[i], cs[j]));
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Send(p, "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList()) Send(p, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider a, Collider b) p, string msg)
        {
            foreach (var m in p.a.GetComponents<MonoBehaviour>().Where(m => m.awoken)) if (p.b.Live) Engine.Call(m, msg, p.b);
            foreach (var m in p.b.GetComponents<MonoBehaviour>().Where(m => m.awoken)) if (p.a.Live) Engine.Call(m, msg, p.a);
        }
    }
}
