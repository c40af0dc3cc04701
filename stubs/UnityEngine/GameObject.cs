// Plain stand-in for Unity 5's GameObject, written for this project: components, active state
// with OnEnable/OnDisable/Awake, tags, layers, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mIsAsset;
        internal string mTag = "Untagged";
        internal int mLayer;

        public GameObject(string name)
        {
            mName = name;
            mIsAsset = Engine.sAssetMode > 0;
            mTransform = (Transform)AddRaw(typeof(Transform));
            if (!mIsAsset) Engine.sScene.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted as a tag and any int as a layer here. Unity rejects a tag that is
        /// not defined in its tag list and a layer outside 0 to 31.
        /// </summary>
        public string tag { get => mTag; set => mTag = value; }
        public bool CompareTag(string tag) => mTag == tag;
        public int layer { get => mLayer; set => mLayer = value; }

        public bool activeSelf => mActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = mTransform; t != null; t = t.mParent)
                    if (!t.mGameObject.mActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value || mDestroyed) return;
            mActiveSelf = value;
            Engine.Refresh(this);
        }

        // Creates the component without sending any message.
        internal Component AddRaw(Type type)
        {
            var c = (Component)Engine.Create(type);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is MonoBehaviour mb && !mIsAsset) Engine.sBehaviours.Add(mb);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type");
                return null;
            }
            if (componentType == typeof(Transform)) return mTransform;
            // AddRaw ignores RequireComponent attributes here. Unity also adds the components that
            // a RequireComponent attribute names on the new component.
            var c = AddRaw(componentType);
            if (c is MonoBehaviour mb) Engine.UpdateBehaviour(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in mComponents) if (!c.mDestroyed && c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in mComponents) if (!c.mDestroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list, false, true);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive, false);
            return list.ToArray();
        }

        static bool Collect<T>(GameObject go, List<T> list, bool includeInactive, bool firstOnly)
        {
            if (go.mDestroyed || (!includeInactive && !go.activeInHierarchy)) return false;
            foreach (var c in go.mComponents)
                if (!c.mDestroyed && c is T t) { list.Add(t); if (firstOnly) return true; }
            foreach (var child in go.mTransform.mChildren.ToArray())
                if (Collect(child.mGameObject, list, includeInactive, firstOnly)) return true;
            return false;
        }

        // Active scene objects only; "a/b" matches an object b whose parent is named a.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            var parts = name.Trim('/').Split('/');
            foreach (var go in Engine.sScene)
            {
                if (go.mDestroyed || go.mName != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                var t = go.mTransform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.mParent;
                    ok = t != null && t.mGameObject.mName == parts[i];
                }
                if (ok && (!rooted || t.mParent == null)) return go;
            }
            return null;
        }

        // An inactive object receives nothing, as in Unity.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (mDestroyed || mIsAsset || !activeInHierarchy) return;
            bool received = false;
            foreach (var c in mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed && Engine.SendTo(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
    }
}
