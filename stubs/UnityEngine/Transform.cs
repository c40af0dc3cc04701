// Plain stand-in for Unity 5's Transform, written for this project: a local position, rotation
// and scale per object, with world values computed through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Reparenting through parent refuses a new parent that sits below the object, keeps the world
    /// pose by reading it before the child lists are relinked and writing it back after, and
    /// refreshes the object if that changes whether it is active in the hierarchy. Find walks
    /// slash-separated names through direct children. Enumeration goes over a copy of the child
    /// list.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 mLocalPosition;
        [SerializeField] internal Quaternion mLocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 mLocalScale = Vector3.one;
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition { get => mLocalPosition; set => mLocalPosition = value; }
        public Quaternion localRotation { get => mLocalRotation; set => mLocalRotation = value; }
        public Vector3 localScale { get => mLocalScale; set => mLocalScale = value; }
        public Vector3 localEulerAngles { get => mLocalRotation.eulerAngles; set => mLocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => mParent == null ? mLocalPosition : mParent.ToWorld(mLocalPosition);
            set => mLocalPosition = mParent == null ? value : mParent.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
            set => mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        // Approximate world scale (ignores skew from rotated, non-uniformly scaled parents), as Unity's.
        internal Vector3 LossyScale => mParent == null ? mLocalScale : Vector3.Mul(mParent.LossyScale, mLocalScale);

        internal Vector3 ToWorld(Vector3 p)
        {
            var l = mLocalPosition + mLocalRotation * Vector3.Mul(mLocalScale, p);
            return mParent == null ? l : mParent.ToWorld(l);
        }

        internal Vector3 ToLocal(Vector3 p)
        {
            if (mParent != null) p = mParent.ToLocal(p);
            return Vector3.Div(Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition), mLocalScale);
        }

        public Transform parent
        {
            get => mParent;
            set => SetParentKeepWorld(value);
        }

        internal void SetParentKeepWorld(Transform p)
        {
            if (p == mParent) return;
            for (var t = p; t != null; t = t.mParent)
                if (t == this) { Debug.LogError("Cannot parent " + name + " under its own child"); return; }
            bool wasActive = mGameObject.activeInHierarchy;
            Vector3 pos = position, scale = LossyScale;
            Quaternion rot = rotation;
            mParent?.mChildren.Remove(this);
            mParent = p;
            p?.mChildren.Add(this);
            position = pos;
            rotation = rot;
            mLocalScale = p == null ? scale : Vector3.Div(scale, p.LossyScale);
            if (wasActive != mGameObject.activeInHierarchy) Engine.Refresh(mGameObject);
        }

        public Transform root { get { var t = this; while (t.mParent != null) t = t.mParent; return t; } }
        public int childCount => mChildren.Count;
        public Transform GetChild(int index) => mChildren[index];

        // Direct children by name; "a/b" walks down the path.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (var c in t.mChildren) if (c.mGameObject.mName == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        public IEnumerator GetEnumerator() => mChildren.ToArray().GetEnumerator();
    }
}
