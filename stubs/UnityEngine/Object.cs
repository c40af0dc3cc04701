// Plain stand-in for Unity 5's UnityEngine.Object, written for this project: names, instance ids,
// the "destroyed object equals null" rule, Instantiate and Destroy.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        internal int mId = ++sNextId;
        internal string mName = "";
        internal bool mDestroyed;

        public string name
        {
            get => this is Component c && c.mGameObject != null ? c.mGameObject.mName : mName;
            set { if (this is Component c && c.mGameObject != null) c.mGameObject.mName = value; else mName = value; }
        }

        public int GetInstanceID() => mId;

        // Shallow copy with a new id; subclasses deep-copy their own collections in OnCloned.
        internal Object CloneShallow()
        {
            var o = (Object)MemberwiseClone();
            o.mId = ++sNextId;
            o.mDestroyed = false;
            o.OnCloned();
            return o;
        }

        internal virtual void OnCloned() { }

        internal static bool IsDead(Object o) => (object)o == null || o.mDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an && bn) return true;
            if (an) return b.mDestroyed;
            if (bn) return a.mDestroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsDead(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && mDestroyed;
        public override int GetHashCode() => mId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null);

        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);
        public static void DestroyObject(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj, true);
        /// <summary>
        /// Does nothing, unlike Unity, which keeps the target object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.sScene)
            {
                if (go.mDestroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
