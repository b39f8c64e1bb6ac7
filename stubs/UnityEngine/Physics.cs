// Stand-in for Unity's physics: a plain step in the x-y plane (no physics engine).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public sealed class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        internal Vector3 v, w;

        public Vector3 velocity
        {
            get { return v; }
            // Unlike Unity, which sets only this body, this sets the velocity of every body joined
            // to it through live joints.
            set { foreach (var b in Physics.GroupOf(this)) b.v = value; }
        }

        public Vector3 angularVelocity
        {
            get { return w; }
            set { foreach (var b in Physics.GroupOf(this)) b.w = value; }
        }

        /// <summary>
        /// The force goes to the whole jointed group, scaled by the group's total mass, and is
        /// dropped if any body in it is kinematic; Unity applies it to this body alone.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Physics.Push(this, force, null, mode);
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => Physics.Push(this, force, position, mode);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody b)
                        return b;
                return null;
            }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public struct JointMotor
    {
        public float force, targetVelocity;
        public bool freeSpin;
    }

    public struct JointLimits
    {
        public float min, max;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
        public bool enableCollision;
        public bool enablePreprocessing = true;
        [NonSerialized] internal bool broken;

        internal bool Live => !destroyed && !dying && !broken && connectedBody && GetComponent<Rigidbody>() && Physics.Moving(gameObject) && Physics.Moving(connectedBody.gameObject);
    }

    public sealed class FixedJoint : Joint { }

    public sealed class HingeJoint : Joint
    {
        public JointMotor motor;
        public bool useMotor;
        public JointSpring spring;
        public bool useSpring;
        public JointLimits limits;
        public bool useLimits;

        public float angle
        {
            get
            {
                float a = transform.eulerAngles.z - (connectedBody ? connectedBody.transform.eulerAngles.z : 0f);
                a %= 360f;
                return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();

        internal static bool Moving(GameObject go) => !go.destroyed && go.activeInHierarchy && Engine.InScene(go);

        static List<T> All<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in Engine.objects)
                if (Moving(go))
                    list.AddRange(go.components.OfType<T>().Where(c => !c.destroyed));
            return list;
        }

        static Dictionary<Rigidbody, List<Rigidbody>> Groups()
        {
            var groups = new Dictionary<Rigidbody, List<Rigidbody>>();
            foreach (var b in All<Rigidbody>())
                groups[b] = new List<Rigidbody> { b };
            // Each live joint, hinges included, merges its two bodies' groups, and Simulate then
            // moves every group with one mass-weighted velocity, so unlike Unity nothing turns
            // about a hinge.
            foreach (var j in All<Joint>())
            {
                if (!j.Live)
                    continue;
                var a = groups[j.GetComponent<Rigidbody>()];
                var b = groups[j.connectedBody];
                if (a == b)
                    continue;
                a.AddRange(b);
                foreach (var body in b)
                    groups[body] = a;
            }
            return groups;
        }

        internal static List<Rigidbody> GroupOf(Rigidbody body) =>
            Moving(body.gameObject) && Groups().TryGetValue(body, out var g) ? g : new List<Rigidbody> { body };

        static float Mass(List<Rigidbody> group) => group.Sum(b => b.mass);

        static Vector3 Center(List<Rigidbody> group) =>
            group.Aggregate(Vector3.zero, (s, b) => s + b.transform.position * b.mass) / Mass(group);

        internal static void Push(Rigidbody body, Vector3 force, Vector3? position, ForceMode mode)
        {
            var group = GroupOf(body);
            if (group.Any(b => b.isKinematic))
                return;
            float mass = Mass(group);
            float scale = mode == ForceMode.Force ? Time.fixedDeltaTime / mass
                : mode == ForceMode.Acceleration ? Time.fixedDeltaTime
                : mode == ForceMode.Impulse ? 1f / mass : 1f;
            float turn = 0f;
            if (position != null)
            {
                var r = position.Value - Center(group);
                // The z-torque is added straight to angular velocity with the linear scale, with
                // no inertia tensor as Unity uses.
                turn = (r.x * force.y - r.y * force.x) * scale;
            }
            foreach (var b in group)
            {
                b.v += force * scale;
                b.w.z += turn;
            }
        }

        static void Move(List<Rigidbody> group, Vector3 delta, float turn)
        {
            var targets = group.Select(b => (b, pos: b.transform.position + delta, rot: Quaternion.Euler(0, 0, turn) * b.transform.rotation))
                .OrderBy(t => Depth(t.b.transform)).ToList();
            foreach (var (b, pos, rot) in targets)
            {
                b.transform.position = pos;
                b.transform.rotation = rot;
            }
        }

        static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

        struct Box
        {
            public Vector2 min, max;
        }

        /// <summary>
        /// Bounds ignore rotation: a collider is always an axis-aligned box in x-y, unlike Unity's
        /// oriented 3D boxes.
        /// </summary>
        static Box Bounds(BoxCollider c)
        {
            var s = c.transform.lossyScale;
            var center = c.transform.position + Vector3.Scale(s, c.center);
            var half = new Vector2(Math.Abs(s.x * c.size.x), Math.Abs(s.y * c.size.y)) * 0.5f;
            return new Box { min = (Vector2)center - half, max = (Vector2)center + half };
        }

        /// <summary>
        /// Only enabled BoxColliders are tested, in x-y with z ignored, unlike Unity, which tests
        /// every collider shape in 3D.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (var c in All<BoxCollider>())
            {
                if (!c.enabled)
                    continue;
                var box = Bounds(c);
                float dx = Math.Max(Math.Max(box.min.x - position.x, 0), position.x - box.max.x);
                float dy = Math.Max(Math.Max(box.min.y - position.y, 0), position.y - box.max.y);
                if (dx * dx + dy * dy <= radius * radius)
                    found.Add(c);
            }
            return found.ToArray();
        }

        public static void Simulate(float dt)
        {
            var groups = Groups();
            var moving = groups.Values.Distinct().Where(g => !g.Any(b => b.isKinematic)).ToList();
            var moved = new Dictionary<List<Rigidbody>, Vector2>();
            foreach (var g in moving)
            {
                float mass = Mass(g);
                var v = g.Aggregate(Vector3.zero, (s, b) => s + b.v * b.mass) / mass;
                var w = g.Aggregate(Vector3.zero, (s, b) => s + b.w * b.mass) / mass;
                if (g.Any(b => b.useGravity))
                    v += gravity * dt;
                foreach (var b in g)
                {
                    var hinge = b.GetComponent<HingeJoint>();
                    // Unlike a Unity hinge motor, which turns the joint, this adds a push along x
                    // while the body touches a solid collider.
                    if (hinge != null && hinge.useMotor && !hinge.broken && _contacts.Any(p => (p.Item1.attachedRigidbody == b && !p.Item2.isTrigger) || (p.Item2.attachedRigidbody == b && !p.Item1.isTrigger)))
                        v.x += (hinge.motor.targetVelocity < 0 ? 1 : -1) * hinge.motor.force / mass * dt;
                }
                foreach (var b in g)
                {
                    b.v = v;
                    b.w = w;
                }
                Move(g, v * dt, w.z * dt * 180f / Mathf.PI);
                moved[g] = v * dt;
            }

            var colliders = All<BoxCollider>().Where(c => c.enabled).ToList();
            var owner = colliders.ToDictionary(c => c, c => c.attachedRigidbody is Rigidbody b ? groups[b] : null);
            var now = new HashSet<(Collider, Collider)>();
            var messages = new List<Action>();
            // A destroyed object is told nothing more; as in Unity, one destroyed during the step is
            // still told until the frame's end.
            void Tell(Collider to, Collider other, string name, object arg) =>
                messages.Add(() => { if (!to.gameObject.destroyed && !other.gameObject.destroyed) to.gameObject.SendMessage(name, arg); });
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    var ga = owner[a];
                    var gb = owner[b];
                    bool ma = ga != null && moving.Contains(ga), mb = gb != null && moving.Contains(gb);
                    if (ga == gb && ga != null || !ma && !mb)
                        continue;
                    Box ba = Bounds(a), bb = Bounds(b);
                    var o = Overlap(ba, bb);
                    if (o.x < -Touch || o.y < -Touch)
                        continue;
                    var pair = (a, b);
                    now.Add(pair);
                    bool lasting = _contacts.Contains(pair);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!lasting)
                        {
                            Tell(a, b, "OnTriggerEnter", b);
                            Tell(b, a, "OnTriggerEnter", a);
                        }
                        continue;
                    }
                    var point = new Vector3((Math.Max(ba.min.x, bb.min.x) + Math.Min(ba.max.x, bb.max.x)) / 2, (Math.Max(ba.min.y, bb.min.y) + Math.Min(ba.max.y, bb.max.y)) / 2);
                    var va = ma ? ga[0].v : Vector3.zero;
                    var vb = mb ? gb[0].v : Vector3.zero;
                    // The contact axis is the one the boxes were still apart on before this step's
                    // move, else the one of least overlap.
                    Vector2 da = ma ? moved[ga] : Vector2.zero, db = mb ? moved[gb] : Vector2.zero;
                    Box pa = Shift(ba, da), pb = Shift(bb, db);
                    var before = Overlap(pa, pb);
                    int axis = before.x <= 0 && before.y > 0 ? 0 : before.y <= 0 && before.x > 0 ? 1 : o.x < o.y ? 0 : 1;
                    float side = axis == 0 ? pa.min.x + pa.max.x - pb.min.x - pb.max.x : pa.min.y + pa.max.y - pb.min.y - pb.max.y;
                    if (o.x > 0 && o.y > 0)
                        Respond(ma ? ga : null, mb ? gb : null, a.attachedRigidbody, b.attachedRigidbody, axis, axis == 0 ? o.x : o.y, side >= 0 ? 1 : -1, dt, messages);
                    string name = lasting ? "OnCollisionStay" : "OnCollisionEnter";
                    var contacts = new[] { new ContactPoint { point = point } };
                    Tell(a, b, name, new Collision { collider = b, relativeVelocity = va - vb, contacts = contacts });
                    Tell(b, a, name, new Collision { collider = a, relativeVelocity = vb - va, contacts = contacts });
                }
            foreach (var (a, b) in _contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Tell(a, b, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)b : new Collision { collider = b, contacts = new ContactPoint[1] });
                Tell(b, a, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)a : new Collision { collider = a, contacts = new ContactPoint[1] });
            }
            _contacts = now;
            foreach (var m in messages)
                m();
        }

        const float Touch = 1e-3f;

        static Vector2 Overlap(Box a, Box b) =>
            new Vector2(Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x), Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y));

        static Box Shift(Box box, Vector2 d) => new Box { min = box.min - d, max = box.max - d };

        // Pushes the moving side(s) apart along one axis (0 x, 1 y); dir is the side of a relative to b.
        static void Respond(List<Rigidbody> a, List<Rigidbody> b, Rigidbody bodyA, Rigidbody bodyB, int axis, float depth, int dir, float dt, List<Action> messages)
        {
            float massA = a == null ? 0 : Mass(a), massB = b == null ? 0 : Mass(b);
            float shareA = b == null ? 1f : a == null ? 0f : massB / (massA + massB);
            var normal = axis == 0 ? new Vector3(dir, 0) : new Vector3(0, dir);
            if (a != null)
                Move(a, normal * depth * shareA, 0);
            if (b != null)
                Move(b, -normal * depth * (1 - shareA), 0);
            float along = a != null && b != null ? (Along(a[0].v, axis) * massA + Along(b[0].v, axis) * massB) / (massA + massB) : 0f;
            if (a != null)
                Bounce(a, bodyA, axis, b == null ? -0.3f * Along(a[0].v, axis) : along, dir, dt, messages);
            if (b != null)
                Bounce(b, bodyB, axis, a == null ? -0.3f * Along(b[0].v, axis) : along, -dir, dt, messages);
        }

        static float Along(Vector3 v, int axis) => axis == 0 ? v.x : v.y;

        // A wheel driven by its motor rolls: the rest of its velocity is kept.
        static void Bounce(List<Rigidbody> group, Rigidbody body, int axis, float along, int dir, float dt, List<Action> messages)
        {
            var old = group[0].v;
            if (Along(old, axis) * dir >= 0)
                return;
            var hinge = body.GetComponent<HingeJoint>();
            var v = hinge != null && hinge.useMotor ? old : old * 0.9f;
            if (axis == 0) v.x = along; else v.y = along;
            foreach (var b in group)
            {
                b.v = v;
                b.w *= 0.9f;
            }
            float force = Mass(group) * Math.Abs(along - Along(old, axis)) / dt;
            foreach (var j in All<Joint>())
                if (j.Live && group.Contains(j.connectedBody) && force > j.breakForce)
                {
                    j.broken = true;
                    messages.Add(() =>
                    {
                        j.gameObject.SendMessage("OnJointBreak", force);
                        Object.Destroy(j);
                    });
                }
        }
    }
}
