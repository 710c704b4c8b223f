// Stand-in for Unity's engine: colliders, rigidbodies, character controller, raycasts and contact messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size { get { return extents * 2f; } }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 a = min, b = max;
            return new Vector3(Mathf.Clamp(p.x, a.x, b.x), Mathf.Clamp(p.y, a.y, b.y), Mathf.Clamp(p.z, a.z, b.z));
        }

        public void Encapsulate(Bounds o)
        {
            Vector3 a = Vector3.Min(min, o.min), b = Vector3.Max(max, o.max);
            center = (a + b) * 0.5f;
            extents = (b - a) * 0.5f;
        }

        internal static bool Footprint(Bounds a, Bounds b) => Mathf.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x - 0.001f && Mathf.Abs(a.center.z - b.center.z) < a.extents.z + b.extents.z - 0.001f;

        internal static bool Overlaps(Bounds a, Bounds b, float margin)
        {
            Vector3 d = a.center - b.center, e = a.extents + b.extents;
            return Mathf.Abs(d.x) <= e.x + margin && Mathf.Abs(d.y) <= e.y + margin && Mathf.Abs(d.z) <= e.z + margin;
        }

        internal static Bounds FromLocalBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 lo = Vector3.one * float.MaxValue, hi = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = center + Vector3.Scale(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f), size);
                Vector3 w = t.TransformPoint(c);
                lo = Vector3.Min(lo, w);
                hi = Vector3.Max(hi, w);
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 point;
        public GameObject gameObject => collider.gameObject;
    }

    public abstract class Collider : Component
    {
        bool on = true;
        public bool isTrigger;

        public bool enabled { get { return on; } set { on = value; } }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public abstract Bounds bounds { get; }

        internal bool Live => !IsDestroyed && on && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => Bounds.FromLocalBox(transform, center, size);

        internal override void OnAttached()
        {
            bool any = false;
            Bounds b = default(Bounds);
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) { Add(ref b, ref any, r.bounds); }
            foreach (Collider c in GetComponentsInChildren<Collider>(true))
            {
                if (c != this && c.gameObject != gameObject) { Add(ref b, ref any, c.bounds); }
            }
            if (!any) { return; }
            Vector3 s = transform.lossyScale;
            Vector3 local = transform.InverseTransformDirection(b.size);
            center = transform.InverseTransformPoint(b.center);
            size = new Vector3(Div(Mathf.Abs(local.x), Mathf.Abs(s.x)), Div(Mathf.Abs(local.y), Mathf.Abs(s.y)), Div(Mathf.Abs(local.z), Mathf.Abs(s.z)));
        }

        static float Div(float a, float b) { return b > 1e-6f ? a / b : a; }

        static void Add(ref Bounds b, ref bool any, Bounds o)
        {
            if (any) { b.Encapsulate(o); } else { b = o; any = true; }
        }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center;
        public float stepOffset = 0.3f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// The controller is treated as an axis-aligned box, not as Unity's capsule: its width is
        /// twice the scaled radius and its height is at least that width. Move resolves against
        /// other colliders' boxes, pushing out along the shallower of x or z and stepping up onto
        /// boxes whose top is within stepOffset.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
                float h = Mathf.Max(height * Mathf.Abs(s.y), 2f * r);
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, h, 2f * r));
            }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            // A destroyed, disabled or inactive controller returns None here without moving or
            // logging, unlike Unity, which reports an error when Move is called on an inactive
            // controller.
            if (!Live) { return CollisionFlags.None; }
            Vector3 start = transform.position;
            CollisionFlags flags = CollisionFlags.None;
            List<Collider> solids = Physics.Solids(this);
            transform.position = start + new Vector3(motion.x, 0f, motion.z);
            foreach (Collider c in solids)
            {
                Bounds me = bounds, o = c.bounds;
                if (!Bounds.Overlaps(me, o, -0.001f)) { continue; }
                if (o.max.y <= me.min.y + stepOffset)
                {
                    transform.position += new Vector3(0f, o.max.y - me.min.y, 0f);
                    flags |= CollisionFlags.Below;
                    continue;
                }
                float px = me.extents.x + o.extents.x - Mathf.Abs(me.center.x - o.center.x);
                float pz = me.extents.z + o.extents.z - Mathf.Abs(me.center.z - o.center.z);
                transform.position += px < pz ? new Vector3(me.center.x < o.center.x ? -px : px, 0f, 0f) : new Vector3(0f, 0f, me.center.z < o.center.z ? -pz : pz);
                flags |= CollisionFlags.Sides;
            }
            Bounds cur = bounds;
            float dy = motion.y;
            foreach (Collider c in solids)
            {
                Bounds o = c.bounds;
                if (!Bounds.Footprint(cur, o)) { continue; }
                if (dy <= 0f && o.max.y <= cur.min.y + 0.001f && o.max.y >= cur.min.y + dy)
                {
                    dy = o.max.y - cur.min.y;
                    flags |= CollisionFlags.Below;
                }
                else if (dy > 0f && o.min.y >= cur.max.y - 0.001f && o.min.y <= cur.max.y + dy)
                {
                    dy = o.min.y - cur.max.y;
                    flags |= CollisionFlags.Above;
                }
            }
            transform.position += new Vector3(0f, dy, 0f);
            Bounds fin = bounds;
            isGrounded = false;
            var hits = new List<Collider>();
            foreach (Collider c in solids)
            {
                Bounds o = c.bounds;
                if (!Bounds.Overlaps(fin, o, 0.02f)) { continue; }
                hits.Add(c);
                if (o.max.y <= fin.min.y + 0.02f) { isGrounded = true; }
            }
            if (isGrounded) { flags |= CollisionFlags.Below; }
            float dt = Time.deltaTime;
            velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
            foreach (Collider c in hits)
            {
                if (IsDestroyed || c.IsDestroyed) { break; }
                Bounds o = c.bounds;
                Vector3 p = o.ClosestPoint(fin.center);
                var hit = new ControllerColliderHit { collider = c, point = p };
                EngineSystems.Send(gameObject, "OnControllerColliderHit", hit);
            }
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool useGravity = true;
        public float maxAngularVelocity = 7f;
        Vector3 accel, dv, angAccel, dw;
        internal Vector3 preStepVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float m = Mathf.Max(mass, 1e-6f);
            switch (mode)
            {
                case ForceMode.Force: accel += force / m; break;
                case ForceMode.Acceleration: accel += force; break;
                case ForceMode.Impulse: dv += force / m; break;
                default: dv += force; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            float m = Mathf.Max(mass, 1e-6f);
            switch (mode)
            {
                // Torque is divided by mass here, not by an inertia tensor as in Unity, so a
                // body's shape and size have no effect on how fast it spins.
                case ForceMode.Force: angAccel += torque / m; break;
                case ForceMode.Acceleration: angAccel += torque; break;
                case ForceMode.Impulse: dw += torque / m; break;
                default: dw += torque; break;
            }
        }

        /// <summary>
        /// MovePosition sets the position at once and leaves velocity unchanged, whereas Unity
        /// applies the move at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }

        internal override void OnClonedFrom(Component source) { velocity = angularVelocity = accel = dv = angAccel = dw = Vector3.zero; }

        internal void Step(float dt)
        {
            if (isKinematic)
            {
                accel = dv = angAccel = dw = Vector3.zero;
                return;
            }
            Vector3 g = useGravity ? Physics.gravity : Vector3.zero;
            velocity += dv + (accel + g) * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity += dw + angAccel * dt;
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity) { angularVelocity = angularVelocity.normalized * maxAngularVelocity; }
            accel = dv = angAccel = dw = Vector3.zero;
            preStepVelocity = velocity;
            List<Collider> own = Own();
            float oldBottom = float.MaxValue;
            foreach (Collider c in own) { oldBottom = Mathf.Min(oldBottom, c.bounds.min.y); }
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 1e-6f) { transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation; }
            // Only landing is resolved. A falling or resting body is lifted onto the highest solid
            // top under its footprint that lies no more than 0.05 above its old bottom, then loses
            // its vertical speed and is slowed horizontally by 0.6 times gravity per second (about
            // 0.118 per step with dt 0.02). There is no sideways push-out, bounce or physic
            // material as in Unity.
            if (own.Count == 0 || velocity.y > 0f) { return; }
            Bounds me = own[0].bounds;
            foreach (Collider c in own) { me.Encapsulate(c.bounds); }
            float top = float.MinValue;
            foreach (Collider c in Physics.Solids(own[0]))
            {
                Bounds o = c.bounds;
                if (Bounds.Footprint(me, o) && !own.Contains(c) && o.max.y > me.min.y - 0.001f && o.max.y <= oldBottom + 0.05f) { top = Mathf.Max(top, o.max.y); }
            }
            if (top == float.MinValue) { return; }
            transform.position += new Vector3(0f, top - me.min.y, 0f);
            velocity.y = 0f;
            Vector3 h = new Vector3(velocity.x, 0f, velocity.z);
            float slow = 0.6f * -Physics.gravity.y * dt;
            h = h.magnitude > slow ? h - h.normalized * slow : Vector3.zero;
            velocity = new Vector3(h.x, 0f, h.z);
            angularVelocity *= Mathf.Clamp01(1f - 5f * dt);
        }

        internal List<Collider> Own()
        {
            var list = new List<Collider>();
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                if (c.enabled && !c.isTrigger && c.attachedRigidbody == this) { list.Add(c); }
            }
            return list;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

        class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add(Key(a, b));
                contacts.Remove(Key(a, b));
            }
            else { ignored.Remove(Key(a, b)); }
        }

        internal static List<Collider> All()
        {
            var list = new List<Collider>();
            foreach (Collider c in EngineLoop.ActiveComponents<Collider>())
            {
                if (c.enabled && !c.IsDestroyed) { list.Add(c); }
            }
            return list;
        }

        internal static List<Collider> Solids(Collider self)
        {
            var list = new List<Collider>();
            foreach (Collider c in All())
            {
                if (!c.isTrigger && !Under(c.transform, self.transform) && !ignored.Contains(Key(c, self))) { list.Add(c); }
            }
            return list;
        }

        internal static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
            {
                if (t == root) { return true; }
            }
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Cast(origin, direction, out hitInfo, maxDistance, layerMask, null);

        internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, Func<Collider, bool> skip)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude < 0.5f) { return false; }
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in All())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0 || (skip != null && skip(c))) { continue; }
                // Rays are tested against each collider's world axis-aligned bounds with a slab
                // test, so a rotated box or a controller is hit where its bounding box is, not at
                // its true shape as in Unity.
                Bounds b = c.bounds;
                float tmin = float.MinValue, tmax = float.MaxValue;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = origin[i], v = d[i], lo = b.min[i], hi = b.max[i];
                    if (Mathf.Abs(v) < 1e-9f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tmin) { tmin = t1; }
                    tmax = Mathf.Min(tmax, t2);
                    miss = tmin > tmax;
                }
                if (miss || tmin < 0f || tmin > best) { continue; }
                best = tmin;
                found = true;
                hitInfo = new RaycastHit { point = origin + d * tmin, collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var list = new List<Collider>();
            foreach (Collider c in All())
            {
                // Distance is measured to the collider's bounding box, not to its real shape as in
                // Unity.
                if (((1 << c.gameObject.layer) & layerMask) != 0 && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) { list.Add(c); }
            }
            return list.ToArray();
        }

        internal static void Reset()
        {
            ignored.Clear();
            contacts.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in new List<Rigidbody>(EngineLoop.ActiveComponents<Rigidbody>())) { rb.Step(dt); }
            List<Collider> all = All();
            int n = all.Count;
            var bs = new Bounds[n];
            var rbs = new Rigidbody[n];
            var moves = new bool[n];
            for (int i = 0; i < n; i++)
            {
                bs[i] = all[i].bounds;
                rbs[i] = all[i].attachedRigidbody;
                // Kinematic rigidbodies and CharacterControllers count as movers, so they get
                // OnCollisionEnter and OnCollisionExit against static colliders here. Unity sends
                // collision messages only when a non-kinematic rigidbody is involved.
                moves[i] = rbs[i] != null || all[i] is CharacterController;
            }
            var now = new Dictionary<(int, int), Contact>();
            var entered = new List<Contact>();
            for (int i = 0; i < n; i++)
            {
                Collider a = all[i];
                for (int j = i + 1; j < n; j++)
                {
                    Collider b = all[j];
                    // Contact is a box test on world bounds with a 0.02 margin, so colliders
                    // separated by a gap of up to 0.02 already count as touching.
                    if (!(moves[i] || moves[j]) || !Bounds.Overlaps(bs[i], bs[j], 0.02f) || a.gameObject == b.gameObject || (rbs[i] != null && rbs[i] == rbs[j])) { continue; }
                    var key = Key(a, b);
                    if (ignored.Contains(key)) { continue; }
                    Contact c;
                    if (!contacts.TryGetValue(key, out c))
                    {
                        c = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                        entered.Add(c);
                    }
                    now[key] = c;
                }
            }
            var left = new List<Contact>();
            foreach (var kv in contacts)
            {
                Contact c = kv.Value;
                if (!now.ContainsKey(kv.Key) && c.a.Live && c.b.Live) { left.Add(c); }
            }
            contacts = now;
            // Only Enter and Exit messages are sent; unlike Unity, there is no OnTriggerStay or
            // OnCollisionStay.
            foreach (Contact c in entered) { Dispatch(c, c.trigger ? "OnTriggerEnter" : "OnCollisionEnter"); }
            foreach (Contact c in left) { Dispatch(c, c.trigger ? "OnTriggerExit" : "OnCollisionExit"); }
        }

        static void Dispatch(Contact c, string message)
        {
            if (c.trigger)
            {
                SendTrigger(c.a, message, c.b);
                SendTrigger(c.b, message, c.a);
                return;
            }
            Bounds x = c.a.bounds, y = c.b.bounds;
            Vector3 lo = Vector3.Max(x.min, y.min), hi = Vector3.Min(x.max, y.max);
            // The single contact point is the center of the overlap between the two bounding
            // boxes, not a real surface point as in Unity.
            Vector3 point = (lo + hi) * 0.5f;
            Vector3 va = Vel(c.a), vb = Vel(c.b);
            EngineSystems.Send(c.a.gameObject, message, Make(c.a, c.b, point, va - vb));
            EngineSystems.Send(c.b.gameObject, message, Make(c.b, c.a, point, vb - va));
        }

        // A trigger message goes to the collider and to the Rigidbody that the collider belongs to.
        static void SendTrigger(Collider self, string message, Collider other)
        {
            EngineSystems.Send(self.gameObject, message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                EngineSystems.Send(body.gameObject, message, other);
            }
        }

        static Vector3 Vel(Collider c)
        {
            if (c.IsDestroyed) { return Vector3.zero; }
            Rigidbody r = c.attachedRigidbody;
            if (r != null) { return r.isKinematic ? Vector3.zero : r.preStepVelocity; }
            var cc = c as CharacterController;
            return cc != null ? cc.velocity : Vector3.zero;
        }

        static Collision Make(Collider self, Collider other, Vector3 point, Vector3 rel)
        {
            var cp = new ContactPoint { point = point };
            return new Collision { collider = other, contacts = new[] { cp }, relativeVelocity = rel };
        }
    }
}
