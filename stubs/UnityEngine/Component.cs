// Plain stand-in for Unity 5's Component, Behaviour, MonoBehaviour and coroutine types, written
// for this project. The messages themselves are sent by Engine (see Engine.cs).
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Component's accessors forward to its GameObject through mGameObject, dereferencing it
    /// unchecked except in transform, which gives null; coroutine calls, Invoke and changes of
    /// enabled on a MonoBehaviour are handed to Engine.
    /// </summary>
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.mTransform;
        public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }

        public Component GetComponent(System.Type type) => mGameObject.GetComponent(type);
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => mGameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool mEnabled = true;

        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb) Engine.UpdateBehaviour(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted, mEnableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, routine, null);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, null, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null, null);
        public void Invoke(string methodName, float time) => Engine.sInvokes.Add(new Engine.Invocation(this, methodName, Time.time + time, Time.frameCount));
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal bool mDone;
        internal int mFrame;
        internal float mUntil;
        internal Coroutine mWait;
        internal Coroutine() { }
    }
}
