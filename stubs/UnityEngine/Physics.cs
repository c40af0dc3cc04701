// Plain stand-in for Unity 5's physics classes, written for this project. For now the bodies and
// colliders only hold their data and raycasts hit nothing; Physics.Step (called by the frame step
// before Update) is where a simulation, OnTriggerEnter and OnCollisionEnter will go.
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
        [SerializeField] PhysicMaterial mSharedMaterial;
        bool mOwnsMaterial;

        public bool enabled { get => mEnabled; set => mEnabled = value; }
        public bool isTrigger { get => mIsTrigger; set => mIsTrigger = value; }
        public PhysicMaterial sharedMaterial { get => mSharedMaterial; set { mSharedMaterial = value; mOwnsMaterial = false; } }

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
        [SerializeField] bool mIsKinematic;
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
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -5)
            => Raycast(ray, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            hitInfo = default;
            return false;
        }

        // One physics step for the frame; nothing is simulated yet.
        internal static void Step(float deltaTime) { }
    }
}
