// Stand-in for Unity's physics and navigation, written for this project from the calls its scripts make;
// it is not Unity's code. Plain rules: box bounds from the transform, rigidbodies move by their velocity
// (gravity down to the ground at y = 0), overlaps send trigger or collision messages, rays hit the nearest
// non-trigger collider, agents walk straight to their destination and stop where they meet another body.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        [SerializeField] bool _enabled = true;
        // As in Unity, a collider that is switched off is forgotten by what it touched, without OnTriggerExit.
        public bool enabled { get { return _enabled; } set { _enabled = value; if (!value) Physics.Forget(this); } }
        public bool isTrigger;
        internal virtual Vector3 HalfSize { get { return Vector3.one * 0.5f; } }
        internal virtual Quaternion Turn { get { return transform.rotation; } }
        internal Vector3 localCenter;
        // The box's three half axes in the world, as turned and scaled.
        internal Vector3[] Axes()
        {
            Vector3 s = transform.lossyScale, h = HalfSize;
            Quaternion q = Turn;
            return new[] { q * new Vector3(h.x * s.x, 0, 0), q * new Vector3(0, h.y * s.y, 0), q * new Vector3(0, 0, h.z * s.z) };
        }
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
        public Bounds bounds { get { return BoundsOf(Axes()); } }
        // The box around the collider as turned, as Unity's bounds, from its half axes.
        internal Bounds BoundsOf(Vector3[] a)
        {
            var e = new Vector3(a.Sum(v => Math.Abs(v.x)), a.Sum(v => Math.Abs(v.y)), a.Sum(v => Math.Abs(v.z)));
            return new Bounds(transform.TransformPoint(localCenter), e * 2);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get { return localCenter; } set { localCenter = value; } }
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { return size / 2; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get { return localCenter; } set { localCenter = value; } }
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is handled as an unturned cube with half side radius, each axis scaled by
        /// lossyScale, so its corners collide and block rays; Unity uses a true sphere scaled by
        /// the largest scale axis.
        /// </summary>
        internal override Vector3 HalfSize { get { return Vector3.one * radius; } }
        internal override Quaternion Turn { get { return Quaternion.identity; } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }
        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true;
        internal bool sleeping;
        public void Sleep() { sleeping = true; velocity = Vector3.zero; }
        public bool IsSleeping() { return sleeping; }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            sleeping = false;
            float m = mode == ForceMode.Force || mode == ForceMode.Impulse ? mass : 1;
            float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.fixedDeltaTime : 1;
            velocity += f * dt / m;
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public float breakForce = float.PositiveInfinity;
        internal Vector3 offset;
        internal bool bound;
    }
    public class FixedJoint : Joint { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : (collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform); } }
        public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float groundFriction = 5;
        static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        internal static void Clear() { contacts.Clear(); }
        internal static void Forget(Collider c) { foreach (var k in contacts.Keys.Where(k => k.Item1 == (object)c || k.Item2 == (object)c).ToList()) contacts.Remove(k); }
        internal static void Forget(GameObject g) { foreach (var c in g.components.OfType<Collider>()) Forget(c); }

        static IEnumerable<T> Live<T>() where T : Component
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed);
        }

        internal static void Simulate(float dt)
        {
            var live = Live<Component>().ToList();
            foreach (var rb in live.OfType<Rigidbody>())
            {
                if (rb.isKinematic || rb.sleeping) continue;
                if (rb.useGravity && rb.transform.position.y > 0) rb.velocity += gravity * dt;
                var p = rb.transform.position + rb.velocity * dt;
                if (rb.useGravity && p.y <= 0)
                {
                    // On the ground: it stops falling, and friction slows it down.
                    p.y = 0;
                    rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z) * Math.Max(0, 1 - groundFriction * dt);
                }
                // Unlike Unity's solver, nothing here pushes bodies apart or makes them bounce:
                // overlaps only send messages, and only the ground at y = 0 stops a body that uses
                // gravity.
                rb.transform.position = p;
            }
            var agents = live.OfType<NavMeshAgent>().ToList();
            // The bodies agents keep apart from: the other agents, and the player's body (as wide as an agent).
            var bodies = agents.Where(a => a.enabled).Select(a => (a.transform, a.radius))
                .Concat(live.OfType<Rigidbody>().Where(r => r.tag == "Player").Select(r => (r.transform, 0.5f))).ToList();
            foreach (var agent in agents) agent.Move(dt, bodies);
            foreach (var j in live.OfType<Joint>()) Hold(j, dt);

            var cols = Live<Collider>().Where(c => c.enabled).Select(c => (c, u: c.Axes())).Select(x => (x.c, b: x.c.BoundsOf(x.u), rb: x.c.attachedRigidbody, x.u, turned: Turned(x.u)))
                .OrderBy(x => x.b.min.x).ToList();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < cols.Count; i++)
                for (int k = i + 1; k < cols.Count && cols[k].b.min.x <= cols[i].b.max.x; k++)
                {
                    var a = cols[i]; var b = cols[k];
                    // Only pairs with no rigidbody at all are skipped, so, unlike Unity, kinematic
                    // bodies against static colliders or other kinematic bodies still get
                    // OnCollision messages.
                    if (a.rb == null && b.rb == null) continue;
                    if (a.c.gameObject == b.c.gameObject || (a.rb != null && a.rb == b.rb)) continue;
                    if (!Overlap(a.b, b.b) || ((a.turned || b.turned) && !Overlap(a.u, b.u, b.b.center - a.b.center))) continue;
                    var key = a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c);
                    now[key] = a.c.isTrigger || b.c.isTrigger;
                }
            var old = new Dictionary<(Collider, Collider), bool>(contacts);
            contacts.Clear();
            foreach (var kv in now) contacts[kv.Key] = kv.Value;
            foreach (var kv in now) Notify(kv.Key, kv.Value, old.ContainsKey(kv.Key) ? "Stay" : "Enter");
            foreach (var kv in old)
                if (!now.ContainsKey(kv.Key) && kv.Key.Item1 && kv.Key.Item2) Notify(kv.Key, kv.Value, "Exit");
        }

        // Boxes that only touch at a face don't overlap.
        static bool Overlap(Bounds p, Bounds o)
        {
            Vector3 a = p.min, b = p.max, c = o.min, d = o.max;
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }

        // A box whose half axes don't lie along the world's axes is more than its bounds.
        static bool Turned(Vector3[] u) { return u.Any(a => (Math.Abs(a.x) > 1e-4f ? 1 : 0) + (Math.Abs(a.y) > 1e-4f ? 1 : 0) + (Math.Abs(a.z) > 1e-4f ? 1 : 0) > 1); }

        // Two boxes (half axes u and v, centres d apart) overlap when no axis separates them: their own axes
        // and those at right angles to one of each.
        static bool Overlap(Vector3[] u, Vector3[] v, Vector3 d)
        {
            for (int i = 0; i < 15; i++)
            {
                Vector3 l = i < 3 ? u[i] : i < 6 ? v[i - 3] : Vector3.Cross(u[(i - 6) / 3].normalized, v[(i - 6) % 3].normalized);
                if (l.sqrMagnitude < 1e-6f) continue;
                float r = 0;
                for (int k = 0; k < 3; k++) r += Math.Abs(Vector3.Dot(u[k], l)) + Math.Abs(Vector3.Dot(v[k], l));
                if (Math.Abs(Vector3.Dot(d, l)) >= r) return false;
            }
            return true;
        }

        static void Notify((Collider, Collider) pair, bool trigger, string phase)
        {
            Send(pair.Item1, pair.Item2, trigger, phase);
            Send(pair.Item2, pair.Item1, trigger, phase);
        }

        static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            if (!self || !other) return;
            object arg = other;
            if (!trigger)
            {
                Vector3 va = self.attachedRigidbody ? self.attachedRigidbody.velocity : Vector3.zero;
                Vector3 vb = other.attachedRigidbody ? other.attachedRigidbody.velocity : Vector3.zero;
                arg = new Collision { collider = other, relativeVelocity = vb - va };
            }
            var msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var g in targets)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && mb.isActiveAndEnabled) Host.Send(mb, msg, arg);
        }

        static void Hold(Joint j, float dt)
        {
            if (!j.connectedBody) return;
            var body = j.connectedBody.transform;
            // The first step only records a world-space offset; after that the body is set at that
            // offset every step, ignoring rotation, where Unity's joint works through forces and
            // also keeps the relative rotation.
            if (!j.bound) { j.offset = body.position - j.transform.position; j.bound = true; return; }
            Vector3 target = j.transform.position + j.offset;
            // The break test uses mass times gap over dt squared, not Unity's measured constraint
            // force: mass 1, gap 0.1 and dt 0.02 give 250.
            float force = j.connectedBody.mass * (target - body.position).magnitude / (dt * dt);
            if (force > j.breakForce)
            {
                Object.DestroyImmediate(j);
                // OnJointBreak arrives after the joint is already destroyed, whereas Unity calls
                // it first and removes the joint afterwards.
                j.gameObject.SendMessage("OnJointBreak", force, SendMessageOptions.DontRequireReceiver);
                return;
            }
            body.position = target;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, out _, float.PositiveInfinity); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, out _, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance;
            foreach (var c in Live<Collider>())
            {
                // Triggers are always passed over, while Unity's rays hit them by default.
                if (!c.enabled || c.isTrigger) continue;
                // The ray is tested against the axis-aligned bounds, so a turned box is hit by its
                // larger world box, not its real shape as in Unity.
                var b = c.bounds;
                if (b.Contains(origin)) continue;
                if (RayBox(origin, d, b, out float t) && t <= best)
                {
                    best = t;
                    // The normal is always the reversed ray direction, not the surface normal
                    // Unity gives.
                    hit = new RaycastHit { collider = c, distance = t, point = origin + d * t, normal = -d };
                }
            }
            return hit.collider != null;
        }

        static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (os[i] < mins[i] || os[i] > maxs[i]) { t = 0; return false; } continue; }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { t = 0; return false; }
            }
            t = tmin;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, radius = 0.5f;
        Vector3 dest;
        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public bool isStopped;
        public Vector3 velocity { get; private set; }
        public Vector3 destination { get { return dest; } set { dest = value; hasPath = true; } }
        public float remainingDistance
        {
            get { if (!hasPath) return 0; var d = dest - transform.position; d.y = 0; return d.magnitude; }
        }
        public void Stop() { isStopped = true; velocity = Vector3.zero; }
        public void Resume() { isStopped = false; }
        internal void Move(float dt, List<(Transform, float)> bodies)
        {
            if (!enabled || !hasPath || isStopped) { velocity = Vector3.zero; return; }
            var target = new Vector3(dest.x, transform.position.y, dest.z);
            var next = Vector3.MoveTowards(transform.position, target, speed * dt);
            // As Unity's agents keep their radius apart: coming into another body, it stops if its destination
            // is there, else it goes round it.
            foreach (var (body, r) in bodies)
            {
                Vector3 away = transform.position - body.position, then = next - body.position, goal = target - body.position;
                away.y = then.y = goal.y = 0;
                float reach = (radius + r) * (radius + r);
                if (body == transform || then.sqrMagnitude >= reach || then.sqrMagnitude >= away.sqrMagnitude) continue;
                if (goal.sqrMagnitude < reach) { next = transform.position; break; }
                Vector3 n = away.normalized, step = next - transform.position;
                step -= n * Vector3.Dot(step, n);
                if (step.sqrMagnitude < 1e-8f) step = Vector3.Cross(Vector3.up, n);
                next = transform.position + step.normalized * speed * dt;
                break;
            }
            velocity = (next - transform.position) / dt;
            // The agent faces its velocity at once and moves at full speed from the first step,
            // with no acceleration or angular speed limit as Unity's agents have.
            if (velocity.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(new Vector3(velocity.x, 0, velocity.z));
            transform.position = next;
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
