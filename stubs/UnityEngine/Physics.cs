// Stand-in for the Unity engine: plain physics (rigidbodies moved by velocity, box colliders, raycasts, trigger messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        internal float maxAngularVelocity = 7f;
        internal bool sleeping;

        public Vector3 position => transform.position;

        // Forces change the velocities as over one fixed step of a unit mass.
        static float Scale(ForceMode m) => m == ForceMode.Force || m == ForceMode.Acceleration ? Time.FrameDt : 1f;

        public void AddTorque(Vector3 t) => AddTorque(t, ForceMode.Force);
        public void AddTorque(Vector3 t, ForceMode mode)
        {
            if (isKinematic) return;
            angularVelocity += t * Scale(mode);
            ClampSpin();
            sleeping = false;
        }
        public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
        public void AddRelativeTorque(Vector3 t) => AddTorque(transform.rotation * t);
        public void AddRelativeTorque(float x, float y, float z) => AddRelativeTorque(new Vector3(x, y, z));

        /// <summary>velocity += direction from the centre × force × linear falloff over the radius (plus `upwards` lift).</summary>
        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier)
        {
            // The result goes straight into velocity, with no mass and no step time, whereas Unity
            // by default applies it as a Force.
            if (isKinematic) return;
            var from = explosionPosition - new Vector3(0, upwardsModifier, 0);
            var d = position - from;
            float dist = d.magnitude;
            float falloff = radius > 0 ? Mathf.Clamp01(1f - dist / radius) : 1f;
            var dir = dist > 1e-5f ? d / dist : Vector3.up;
            velocity += dir * force * falloff;
            sleeping = false;
        }

        public void SetMaxAngularVelocity(float a) { maxAngularVelocity = a; ClampSpin(); }
        void ClampSpin()
        {
            float m = angularVelocity.magnitude;
            if (m > maxAngularVelocity && m > 0) angularVelocity *= maxAngularVelocity / m;
        }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; sleeping = true; }
        public void WakeUp() => sleeping = false;
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public PhysicMaterial(string name) { this.name = name; }
    }

    /// <summary>Every collider is an axis-aligned box around its world-space shape.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        PhysicMaterial mat;
        public PhysicMaterial material { get => mat ?? (mat = new PhysicMaterial("Default")); set => mat = value; }

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT)
                {
                    var rb = t.go.rigidbody;
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                var t = transform;
                var rot = t.rotation;
                var s = t.lossyScale;
                var half = Vector3.Scale(s, LocalSize) * 0.5f;
                Vector3 ax = rot * Vector3.right, ay = rot * Vector3.up, az = rot * Vector3.forward;
                var ext = new Vector3(
                    Math.Abs(ax.x * half.x) + Math.Abs(ay.x * half.y) + Math.Abs(az.x * half.z),
                    Math.Abs(ax.y * half.x) + Math.Abs(ay.y * half.y) + Math.Abs(az.y * half.z),
                    Math.Abs(ax.z * half.x) + Math.Abs(ay.z * half.y) + Math.Abs(az.z * half.z));
                return new Bounds(t.TransformPoint(LocalCenter), ext * 2f);
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        internal bool Live => !destroyed && enabled && go != null && go.activeInHierarchy && go.InScene;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class Joint : Component
    {
        /// <summary>
        /// breakForce and breakTorque have no effect in this stub, and the joint holds nothing
        /// together, unlike Unity, where a joint constrains its body and breaks when these limits
        /// are exceeded.
        /// </summary>
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
    }

    public class HingeJoint : Joint { }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        public Vector3 point { get; set; }
        public Rigidbody rigidbody => hitCollider != null ? hitCollider.attachedRigidbody : null;
        /// <summary>As in Unity: the Transform of the rigidbody if the collider has one, else of the collider.</summary>
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                var rb = rigidbody;
                return rb != null ? rb.transform : hitCollider.transform;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        const int IgnoreRaycastLayerIndex = 2;

        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(int, int), (Collider a, Collider b)> contacts = new Dictionary<(int, int), (Collider, Collider)>();

        static (int, int) Key(Collider a, Collider b) =>
            a.instanceId < b.instanceId ? (a.instanceId, b.instanceId) : (b.instanceId, a.instanceId);

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null) return;
            if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2));
        }
        internal static bool IsIgnored(Collider a, Collider b) => ignored.Contains(Key(a, b));

        // ---- queries
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Cast(ray.origin, ray.direction, distance, out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => Cast(origin, direction, distance, out _);

        /// <summary>Nearest box along the ray (slab test); rays starting inside a box do not hit it; layer 2 is ignored.</summary>
        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            var dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = float.PositiveInfinity;
            foreach (var c in Engine.Colliders.ToArray())
            {
                if (!c.Live || c.go.layer == IgnoreRaycastLayerIndex) continue;
                var b = c.bounds;
                if (!Slab(origin, dir, b.min, b.max, out float tEnter)) continue;
                if (tEnter < 0 || tEnter > maxDistance || tEnter >= best) continue;
                best = tEnter;
                hit = new RaycastHit { hitCollider = c, point = origin + dir * tEnter };
            }
            return hit.hitCollider != null;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter)
        {
            tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tEnter) tEnter = t1;
                if (t2 < tExit) tExit = t2;
                if (tEnter > tExit) return false;
            }
            return tExit >= 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var list = new List<Collider>();
            foreach (var c in Engine.Colliders.ToArray())
                if (c.Live && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) list.Add(c);
            return list.ToArray();
        }

        // ---- the fixed step
        internal static void Step(float dt)
        {
            // Bodies move only by their velocity here. No gravity, drag or mass is applied,
            // angular velocity never turns the transform, and non-trigger colliders never stop or
            // push one another or get collision messages, whereas Unity does all of these.
            foreach (var rb in Engine.Bodies.ToArray())
            {
                if (rb.destroyed || rb.isKinematic || rb.sleeping || rb.go == null || !rb.go.activeInHierarchy || !rb.go.InScene) continue;
                var v = rb.velocity;
                var cons = rb.constraints;
                if ((cons & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((cons & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((cons & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                if (v != Vector3.zero) rb.transform.position += v * dt;
            }
            UpdateTriggers();
        }

        static void UpdateTriggers()
        {
            var live = Engine.Colliders.FindAll(c => c.Live);
            var boxes = new Bounds[live.Count];
            var bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++) { boxes[i] = live[i].bounds; bodies[i] = live[i].attachedRigidbody; }
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                // Pairs are formed even when neither collider has a Rigidbody, unlike Unity, which
                // sends trigger messages only when at least one of the two has one.
                if (!live[i].isTrigger) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    if (i == j || (live[j].isTrigger && j < i)) continue;
                    Collider a = live[i], b = live[j];
                    if (a.go == b.go || (bodies[i] != null && (object)bodies[i] == bodies[j])) continue;
                    if (!boxes[i].Intersects(boxes[j]) || IsIgnored(a, b)) continue;
                    now[Key(a, b)] = (a, b);
                }
            }
            var enter = new List<(Collider, Collider)>();
            var stay = new List<(Collider, Collider)>();
            var exit = new List<(Collider, Collider)>();
            foreach (var kv in now) (contacts.ContainsKey(kv.Key) ? stay : enter).Add(kv.Value);
            foreach (var kv in contacts)
                if (!now.ContainsKey(kv.Key) && kv.Value.a.Live && kv.Value.b.Live) exit.Add(kv.Value);
            contacts = now;
            foreach (var p in enter) Pair(p, "OnTriggerEnter");
            foreach (var p in stay) Pair(p, "OnTriggerStay");
            foreach (var p in exit) Pair(p, "OnTriggerExit");
        }

        static void Pair((Collider a, Collider b) p, string message)
        {
            Send(p.a, message, p.b);
            Send(p.b, message, p.a);
        }

        /// <summary>To the collider's own object and, for a collider without its own Rigidbody, to the ancestor that has one.</summary>
        static void Send(Collider self, string message, Collider other)
        {
            if (self.destroyed || self.go == null || self.go.destroyed) return;
            Engine.Deliver(self.go, message, other, true);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.go != self.go && !rb.go.destroyed) Engine.Deliver(rb.go, message, other, true);
        }

        internal static void ClearContacts() => contacts.Clear();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            ignored.Clear();
            contacts.Clear();
        }
    }
}
