// Plain stand-in for Unity 5's physics, written for this project: axis-aligned boxes and spheres
// (rotation is ignored), bodies that fall and bounce, OnCollisionEnter, OnTriggerEnter and
// Physics.Raycast. Physics.Step runs once a frame, before Update, with the scaled deltaTime.
//
// Rules:
//  - A collider takes part when it is a live, enabled BoxCollider or SphereCollider on an active
//    scene object. Its world shape: transform position + lossyScale * center; a box's half size is
//    |lossyScale * size| / 2, a sphere's radius is radius * the largest |lossyScale| component.
//  - A collider belongs to the first Rigidbody found on its object or up its parent chain.
//  - Each step with deltaTime > 0, every non-kinematic Rigidbody on an active object gets
//    velocity += gravity * dt (if useGravity) + accumulated AddForce / mass * dt, then
//    velocity *= 1 - drag * dt (clamped at 0), and its transform moves by velocity * dt. Then each
//    of its own solid colliders is pushed out of every other solid collider (not its own body's)
//    it overlaps, along the axis of least penetration (sphere-sphere: along the centre line). If
//    it was moving into that collider, the velocity component along the normal is reflected times
//    the bounciness (average of the two colliders' materials, 0 without a material; 0 when the
//    impact speed is under bounceThreshold, as in Unity) and the body is also moved out by
//    penetration * bounciness, mirroring the overshoot so a bouncing body keeps its height.
//    The other collider is not moved.
//  - A solid pair is in contact from the step it overlaps until it is more than 0.01 (Unity's
//    default contact offset) apart; OnCollisionEnter goes to both sides on the first step.
//  - After moving, each pair of colliders with at least one trigger, at least one belonging to a
//    Rigidbody (kinematic or not) and not both to the same one, is overlapping when they
//    intersect; OnTriggerEnter(other collider) goes to both sides on the first overlapping step.
//  - Messages go after all bodies have moved, triggers first, each to the collider's object and,
//    if different, its Rigidbody's object: to every behaviour (enabled or not) while the object is
//    active. A side gets its message only while both colliders still take part, and disabling a
//    collider forgets its pairs, so it enters again if it overlaps once re-enabled.
//  - Raycast: the nearest collider taking part whose layer is in layerMask, within maxDistance,
//    triggers included while queriesHitTriggers; a ray starting inside a collider misses it.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
    }

    public class Collider : Component
    {
        [SerializeField] bool mEnabled = true;
        [SerializeField] bool mIsTrigger;
        [SerializeField] internal PhysicMaterial mSharedMaterial;
        bool mOwnsMaterial;

        public bool enabled { get => mEnabled; set { if (mEnabled && !value) Physics.Forget(this); mEnabled = value; } }
        public bool isTrigger { get => mIsTrigger; set => mIsTrigger = value; }
        public Rigidbody attachedRigidbody => Physics.BodyOf(this);

        // As in Unity, reading material gives this collider its own copy of the shared one.
        public PhysicMaterial material
        {
            get
            {
                if (!mOwnsMaterial)
                {
                    mSharedMaterial = mSharedMaterial == null
                        ? new PhysicMaterial { mName = "Default (Instance)" }
                        : new PhysicMaterial { mName = mSharedMaterial.mName + " (Instance)", bounciness = mSharedMaterial.bounciness };
                    mOwnsMaterial = true;
                }
                return mSharedMaterial;
            }
            set { mSharedMaterial = value; mOwnsMaterial = true; }
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] Vector3 mCenter;
        [SerializeField] Vector3 mSize = Vector3.one;
        public Vector3 center { get => mCenter; set => mCenter = value; }
        public Vector3 size { get => mSize; set => mSize = value; }
    }

    public sealed class SphereCollider : Collider
    {
        [SerializeField] Vector3 mCenter;
        [SerializeField] float mRadius = 0.5f;
        public Vector3 center { get => mCenter; set => mCenter = value; }
        public float radius { get => mRadius; set => mRadius = value; }
    }

    public sealed class Rigidbody : Component
    {
        [SerializeField] float mMass = 1f;
        [SerializeField] float mDrag;
        [SerializeField] bool mUseGravity = true;
        [SerializeField] internal bool mIsKinematic;
        Vector3 mVelocity;
        internal Vector3 mForce;

        public Vector3 velocity { get => mVelocity; set => mVelocity = value; }
        public float mass { get => mMass; set => mMass = value; }
        public float drag { get => mDrag; set => mDrag = value; }
        public bool useGravity { get => mUseGravity; set => mUseGravity = value; }
        public bool isKinematic { get => mIsKinematic; set => mIsKinematic = value; }
        // Accumulated until the next physics step.
        public void AddForce(Vector3 force) => mForce += force;
    }

    public class Collision
    {
        internal Collider mCollider;
        internal Vector3 mRelativeVelocity;
        public Collider collider => mCollider;
        public GameObject gameObject => mCollider != null ? mCollider.gameObject : null;
        public Transform transform => mCollider != null ? mCollider.transform : null;
        public Rigidbody rigidbody => mCollider != null ? mCollider.attachedRigidbody : null;
        // The other side's velocity minus this side's, before the impact.
        public Vector3 relativeVelocity => mRelativeVelocity;
    }

    public struct RaycastHit
    {
        internal Vector3 mPoint, mNormal;
        internal float mDistance;
        internal Collider mCollider;
        public Vector3 point => mPoint;
        public Vector3 normal => mNormal;
        public float distance => mDistance;
        public Collider collider => mCollider;
        public Transform transform => mCollider != null ? mCollider.transform : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        const float cContactOffset = 0.01f;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static float bounceThreshold { get; set; } = 2f;
        public static bool queriesHitTriggers { get; set; } = true;

        // Pairs keyed with the lower instance id first.
        static HashSet<(Collider, Collider)> sContacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> sTriggers = new HashSet<(Collider, Collider)>();

        struct Shape { public bool mSphere; public Vector3 mC, mH; public float mR; }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(ray, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            hitInfo.mDistance = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction;
            if (d.sqrMagnitude < 0.5f) return false;
            foreach (var col in Colliders())
            {
                if ((layerMask & (1 << col.mGameObject.mLayer)) == 0 || (col.isTrigger && !queriesHitTriggers)) continue;
                var s = ShapeOf(col);
                if (RayHit(o, d, s, out float t, out Vector3 n) && t <= maxDistance && t < hitInfo.mDistance)
                    hitInfo = new RaycastHit { mPoint = o + d * t, mNormal = n, mDistance = t, mCollider = col };
            }
            if (hitInfo.mCollider != null) return true;
            hitInfo = default;
            return false;
        }

        internal static void ResetState()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            bounceThreshold = 2f;
            queriesHitTriggers = true;
            sContacts.Clear();
            sTriggers.Clear();
        }

        internal static void Forget(Collider col)
        {
            sContacts.RemoveWhere(p => ReferenceEquals(p.Item1, col) || ReferenceEquals(p.Item2, col));
            sTriggers.RemoveWhere(p => ReferenceEquals(p.Item1, col) || ReferenceEquals(p.Item2, col));
        }

        internal static Rigidbody BodyOf(Collider col)
        {
            for (var t = col.transform; t != null; t = t.mParent)
            {
                var rb = t.mGameObject.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }

        static bool TakesPart(Collider col)
        {
            var go = col.mGameObject;
            return !col.mDestroyed && col.enabled && (col is BoxCollider || col is SphereCollider)
                && go != null && !go.mDestroyed && !go.mIsAsset && go.activeInHierarchy;
        }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var go in Engine.sScene)
                if (!go.mDestroyed && go.activeInHierarchy)
                    foreach (var c in go.mComponents)
                        if (c is Collider col && TakesPart(col)) list.Add(col);
            return list;
        }

        static (Collider, Collider) Key(Collider a, Collider b) => a.mId < b.mId ? (a, b) : (b, a);

        // One physics step for the frame.
        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            var cols = Colliders();
            var bodies = new List<Rigidbody>();
            foreach (var go in Engine.sScene)
                if (!go.mDestroyed && go.activeInHierarchy)
                    foreach (var c in go.mComponents)
                        if (c is Rigidbody b && !b.mDestroyed) bodies.Add(b);
            var owner = new Dictionary<Collider, Rigidbody>();
            foreach (var c in cols) owner[c] = BodyOf(c);

            var contacts = new HashSet<(Collider, Collider)>();
            var hits = new List<(Collider self, Collider other, Vector3 velocity)>();
            foreach (var rb in bodies)
            {
                if (rb.mIsKinematic) { rb.mForce = Vector3.zero; continue; }
                var v = rb.velocity;
                if (rb.useGravity) v += gravity * dt;
                if (rb.mass > 0f) v += rb.mForce / rb.mass * dt;
                rb.mForce = Vector3.zero;
                v *= Mathf.Clamp01(1f - rb.drag * dt);
                var tr = rb.transform;
                tr.position += v * dt;
                foreach (var a in cols)
                {
                    if (a.isTrigger || owner[a] != rb) continue;
                    foreach (var b in cols)
                    {
                        if (b.isTrigger || owner[b] == rb) continue;
                        float pen = Penetration(ShapeOf(a), ShapeOf(b), out Vector3 n);
                        var key = Key(a, b);
                        bool was = sContacts.Contains(key);
                        if (pen <= 0f)
                        {
                            if (was && pen > -cContactOffset) contacts.Add(key);
                            continue;
                        }
                        var ob = owner[b];
                        var vOther = ob != null && !ob.mIsKinematic ? ob.velocity : Vector3.zero;
                        if (contacts.Add(key) && !was) hits.Add((a, b, v - vOther));
                        float vn = Vector3.Dot(v - vOther, n), push = pen;
                        if (vn < 0f)
                        {
                            float e = -vn >= bounceThreshold ? (Bounciness(a) + Bounciness(b)) * 0.5f : 0f;
                            v -= n * (vn * (1f + e));
                            push += pen * e;
                        }
                        tr.position += n * push;
                    }
                }
                rb.velocity = v;
            }

            var overlaps = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            var shapes = new Shape[cols.Count];
            for (int i = 0; i < cols.Count; i++) shapes[i] = ShapeOf(cols[i]);
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = owner[a], rb = owner[b];
                    if ((!a.isTrigger && !b.isTrigger) || (ra == null && rb == null) || ra == rb) continue;
                    if (Penetration(shapes[i], shapes[j], out _) <= 0f) continue;
                    var key = Key(a, b);
                    overlaps.Add(key);
                    if (!sTriggers.Contains(key)) entered.Add(key);
                }
            sTriggers = overlaps;
            sContacts = contacts;

            foreach (var (a, b) in entered)
            {
                if (TakesPart(a) && TakesPart(b)) Send(a, "OnTriggerEnter", b);
                if (TakesPart(a) && TakesPart(b)) Send(b, "OnTriggerEnter", a);
            }
            foreach (var (self, other, vel) in hits)
            {
                if (TakesPart(self) && TakesPart(other)) Send(self, "OnCollisionEnter", new Collision { mCollider = other, mRelativeVelocity = -vel });
                if (TakesPart(self) && TakesPart(other)) Send(other, "OnCollisionEnter", new Collision { mCollider = self, mRelativeVelocity = vel });
            }
        }

        static float Bounciness(Collider c) => c.mSharedMaterial != null ? c.mSharedMaterial.bounciness : 0f;

        // To the collider's object and, if different, its body's object; every behaviour while active.
        static void Send(Collider col, string message, object arg)
        {
            var body = BodyOf(col);
            Deliver(col.mGameObject, message, arg);
            if (body != null && body.mGameObject != col.mGameObject) Deliver(body.mGameObject, message, arg);
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            foreach (var c in go.mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed && !go.mDestroyed && go.activeInHierarchy)
                {
                    bool hasArg = Engine.FindMethod(mb.GetType(), message, 1) != null;
                    Engine.Message(mb, message, hasArg ? arg : null, hasArg);
                }
        }

        // ---- geometry ----

        static Shape ShapeOf(Collider col)
        {
            var t = col.transform;
            Vector3 scale = t.LossyScale, pos = t.position;
            if (col is SphereCollider s)
                return new Shape
                {
                    mSphere = true, mC = pos + Vector3.Mul(scale, s.center),
                    mR = s.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z))),
                };
            var b = (BoxCollider)col;
            var size = Vector3.Mul(scale, b.size);
            return new Shape { mC = pos + Vector3.Mul(scale, b.center), mH = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f };
        }

        static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static Vector3 Axis(int i, float sign) => new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f);

        // Depth by which a overlaps b (negative: roughly how far apart) and the normal that pushes a out of b.
        static float Penetration(Shape a, Shape b, out Vector3 n)
        {
            if (a.mSphere && b.mSphere)
            {
                var d = a.mC - b.mC;
                float dist = d.magnitude;
                n = dist > 1e-6f ? d / dist : Vector3.up;
                return a.mR + b.mR - dist;
            }
            if (a.mSphere) return SphereInBox(a, b, out n);
            if (b.mSphere) { float p = SphereInBox(b, a, out n); n = -n; return p; }
            float best = float.PositiveInfinity;
            n = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float di = Get(a.mC, i) - Get(b.mC, i), o = Get(a.mH, i) + Get(b.mH, i) - Mathf.Abs(di);
                if (o < best) { best = o; n = Axis(i, Mathf.Sign(di)); }
            }
            return best;
        }

        // Normal points from the box to the sphere.
        static float SphereInBox(Shape s, Shape box, out Vector3 n)
        {
            Vector3 lo = box.mC - box.mH, hi = box.mC + box.mH;
            var q = new Vector3(Mathf.Clamp(s.mC.x, lo.x, hi.x), Mathf.Clamp(s.mC.y, lo.y, hi.y), Mathf.Clamp(s.mC.z, lo.z, hi.z));
            var d = s.mC - q;
            float dist = d.magnitude;
            if (dist > 1e-6f) { n = d / dist; return s.mR - dist; }
            float best = float.PositiveInfinity;
            n = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float li = Get(s.mC, i) - Get(box.mC, i), depth = Get(box.mH, i) - Mathf.Abs(li);
                if (depth < best) { best = depth; n = Axis(i, Mathf.Sign(li)); }
            }
            return s.mR + best;
        }

        // Distance along the unit direction to where the ray enters the shape; a ray from inside misses.
        static bool RayHit(Vector3 o, Vector3 d, Shape s, out float t, out Vector3 n)
        {
            t = 0f;
            n = Vector3.zero;
            if (s.mSphere)
            {
                var m = o - s.mC;
                float b = Vector3.Dot(m, d), c = m.sqrMagnitude - s.mR * s.mR, disc = b * b - c;
                if (c < 0f || disc < 0f) return false;
                t = -b - Mathf.Sqrt(disc);
                if (t < 0f) return false;
                n = (o + d * t - s.mC).normalized;
                return true;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = Get(o, i), di = Get(d, i), lo = Get(s.mC, i) - Get(s.mH, i), hi = Get(s.mC, i) + Get(s.mH, i);
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di, sign = -1f;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; sign = 1f; }
                if (t1 > tMin) { tMin = t1; n = Axis(i, sign); }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            t = tMin;
            return tMin >= 0f;
        }
    }
}
