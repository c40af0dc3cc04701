// Plain stand-in for Unity's player loop, written for this project: the scene registry, message
// sending by reflection (Awake, OnEnable, Start, Update, ...), coroutines, Invoke and deferred
// Destroy. UnityHost (UnityHost.cs) is the public face the host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> sScene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static readonly List<Invocation> sInvokes = new List<Invocation>();
        internal static readonly List<(Object obj, float time)> sPendingDestroy = new List<(Object, float)>();
        internal static int sAssetMode;

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour mTarget;
            internal readonly string mMethod;
            internal readonly float mTime;
            internal readonly int mFrame;
            internal Invocation(MonoBehaviour target, string method, float time, int frame) { mTarget = target; mMethod = method; mTime = time; mFrame = frame; }
        }

        internal static object Create(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        // ---- reflection ----

        static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();

        // The most derived instance method of that name and parameter count, any visibility.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (sMethods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) { found = m; break; }
            sMethods[key] = found;
            return found;
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e) => UnityHost.LogSink?.Invoke("Exception: " + e);

        // Sends a lifecycle message; a method returning IEnumerator runs as a coroutine, as in Unity.
        internal static void Message(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            var m = FindMethod(mb.GetType(), name, hasArg ? 1 : 0);
            if (m == null) return;
            if (Invoke(mb, m, hasArg ? new[] { arg } : null) is IEnumerator e && !mb.mDestroyed && mb.mGameObject.activeInHierarchy)
                StartCoroutine(mb, e);
        }

        // SendMessage to one behaviour: a method with one parameter that takes the value, else one with none.
        internal static bool SendTo(MonoBehaviour mb, string name, object value)
        {
            var m1 = FindMethod(mb.GetType(), name, 1);
            var m0 = FindMethod(mb.GetType(), name, 0);
            if (m1 != null && (value != null ? m1.GetParameters()[0].ParameterType.IsInstanceOfType(value) : m0 == null))
            {
                var pt = m1.GetParameters()[0].ParameterType;
                Invoke(mb, m1, new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
                return true;
            }
            if (m0 != null) { Invoke(mb, m0, null); return true; }
            return false;
        }

        // ---- activation ----

        // Brings every behaviour under go in line with its object's active state (Awake, OnEnable, OnDisable).
        internal static void Refresh(GameObject go)
        {
            if (go.mIsAsset || go.mDestroyed) return;
            foreach (var c in go.mComponents.ToArray())
                if (c is MonoBehaviour mb) UpdateBehaviour(mb);
            foreach (var child in go.mTransform.mChildren.ToArray()) Refresh(child.mGameObject);
        }

        internal static void UpdateBehaviour(MonoBehaviour mb)
        {
            var go = mb.mGameObject;
            if (go == null || go.mIsAsset || go.mDestroyed || mb.mDestroyed) return;
            if (!mb.mAwoken && go.activeInHierarchy)
            {
                mb.mAwoken = true;
                Message(mb, "Awake");
                if (mb.mDestroyed) return;
            }
            bool active = go.activeInHierarchy;
            if (!active) StopCoroutines(mb, null, null);
            bool on = mb.mAwoken && active && mb.mEnabled;
            if (on && !mb.mEnableSent) { mb.mEnableSent = true; Message(mb, "OnEnable"); }
            else if (!on && mb.mEnableSent) { mb.mEnableSent = false; Message(mb, "OnDisable"); }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || owner.mDestroyed || owner.mGameObject.mIsAsset) return null;
            if (!owner.mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { mOwner = owner, mRoutine = routine };
            sCoroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (c.mDone) return;
            bool more;
            try { more = c.mRoutine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (c.mDone) return;
            if (!more) { Finish(c); return; }
            c.mFrame = Time.frameCount;
            c.mUntil = float.MinValue;
            c.mWait = null;
            // Only WaitForSeconds, another Coroutine and a nested IEnumerator get a special wait
            // here. Every other yielded value, null included, resumes on the next Step. Unity
            // gives its other yield instructions their own timing, for example WaitForEndOfFrame,
            // WaitForFixedUpdate and async operations that wait until done.
            switch (c.mRoutine.Current)
            {
                case WaitForSeconds w: c.mUntil = Time.time + w.mSeconds; break;
                case Coroutine n: c.mWait = n; break;
                case IEnumerator e: c.mWait = StartCoroutine(c.mOwner, e); break;
            }
        }

        static void Finish(Coroutine c)
        {
            c.mDone = true;
            // Whoever waits on this one goes on at once, as Unity resumes the caller.
            foreach (var w in sCoroutines.ToArray())
                if (w.mWait == c && !w.mDone) { w.mWait = null; Advance(w); }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine which)
        {
            foreach (var c in sCoroutines)
                if (ReferenceEquals(c.mOwner, owner) && (routine == null || c.mRoutine == routine) && (which == null || ReferenceEquals(c, which)))
                    c.mDone = true;
        }

        internal static void RunCoroutines()
        {
            foreach (var c in sCoroutines.ToArray())
            {
                if (c.mDone) continue;
                if (c.mOwner.mDestroyed) { c.mDone = true; continue; }
                if (Time.frameCount <= c.mFrame || (c.mWait != null && !c.mWait.mDone) || Time.time < c.mUntil) continue;
                Advance(c);
            }
            sCoroutines.RemoveAll(c => c.mDone);

            foreach (var inv in sInvokes.ToArray())
            {
                if (inv.mTarget.mDestroyed) { sInvokes.Remove(inv); continue; }
                if (Time.frameCount <= inv.mFrame || Time.time < inv.mTime) continue;
                sInvokes.Remove(inv);
                Message(inv.mTarget, inv.mMethod);
            }
        }

        // ---- destruction ----

        static bool IsAsset(Object obj) => obj is GameObject g ? g.mIsAsset : obj is Component c && c.mGameObject != null && c.mGameObject.mIsAsset;

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.IsDead(obj)) return;
            if (IsAsset(obj) && sAssetMode == 0) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            sPendingDestroy.Add((obj, Time.time + t));
        }

        internal static void RunPendingDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = sPendingDestroy.FindAll(p => p.time <= Time.time);
                if (due.Count == 0) return;
                sPendingDestroy.RemoveAll(p => p.time <= Time.time);
                foreach (var p in due) DestroyNow(p.obj, true);
            }
        }

        internal static void DestroyNow(Object obj, bool sendDisable)
        {
            if (Object.IsDead(obj)) return;
            if (IsAsset(obj) && sAssetMode == 0 && sendDisable) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            switch (obj)
            {
                case GameObject go:
                {
                    var all = new List<GameObject>();
                    Collect(go, all);
                    if (sendDisable)
                        foreach (var g in all)
                            foreach (var c in g.mComponents.ToArray())
                                if (c is MonoBehaviour mb && mb.mEnableSent && !mb.mDestroyed) { mb.mEnableSent = false; Message(mb, "OnDisable"); }
                    foreach (var g in all)
                        foreach (var c in g.mComponents.ToArray())
                            if (c is MonoBehaviour mb && mb.mAwoken && !mb.mDestroyed && !g.mIsAsset) Message(mb, "OnDestroy");
                    foreach (var g in all)
                    {
                        g.mDestroyed = true;
                        foreach (var c in g.mComponents) { c.mDestroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb, null, null); }
                    }
                    go.mTransform.mParent?.mChildren.Remove(go.mTransform);
                    go.mTransform.mParent = null;
                    break;
                }
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                case Component comp:
                {
                    if (comp is MonoBehaviour mb)
                    {
                        if (mb.mEnableSent && sendDisable) { mb.mEnableSent = false; Message(mb, "OnDisable"); }
                        if (mb.mAwoken && !mb.mDestroyed) Message(mb, "OnDestroy");
                        StopCoroutines(mb, null, null);
                    }
                    comp.mDestroyed = true;
                    comp.mGameObject.mComponents.Remove(comp);
                    break;
                }
                default:
                    obj.mDestroyed = true;
                    break;
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var c in go.mTransform.mChildren) Collect(c.mGameObject, all);
        }

        // ---- frame ----

        internal static void Step(float dt)
        {
            Time.Advance(dt);

            foreach (var mb in sBehaviours.ToArray())
                if (!mb.mStarted && mb.mEnableSent && !mb.mDestroyed) { mb.mStarted = true; Message(mb, "Start"); }

            Physics.Step(Time.deltaTime);

            foreach (var mb in sBehaviours.ToArray())
                if (mb.mStarted && mb.mEnableSent && !mb.mDestroyed) Message(mb, "Update");

            RunCoroutines();

            foreach (var mb in sBehaviours.ToArray())
                if (mb.mStarted && mb.mEnableSent && !mb.mDestroyed) Message(mb, "LateUpdate");

            AudioSource.Advance(Time.unscaledDeltaTime);

            // This stub sends OnGUI once per frame, after LateUpdate. Unity calls OnGUI several
            // times a frame, once for each GUI event such as layout and repaint.
            foreach (var mb in sBehaviours.ToArray())
                if (mb.mStarted && mb.mEnableSent && !mb.mDestroyed) Message(mb, "OnGUI");

            RunPendingDestroys();
            sScene.RemoveAll(g => g.mDestroyed);
            sBehaviours.RemoveAll(b => b.mDestroyed);
            Input.EndFrame();
        }

        internal static void Broadcast(string message, object arg, bool hasArg)
        {
            foreach (var mb in sBehaviours.ToArray())
                if (mb.mAwoken && !mb.mDestroyed && mb.mGameObject.activeInHierarchy) Message(mb, message, arg, hasArg);
        }

        internal static void ResetAll()
        {
            for (int guard = 0; guard < 10 && sScene.Exists(g => !g.mDestroyed); guard++)
                foreach (var go in sScene.ToArray())
                    if (!go.mDestroyed && go.mTransform.mParent == null) DestroyNow(go, false);
            sScene.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sPendingDestroy.Clear();
            sAssetMode = 0;
            Physics.ResetState();
        }
    }
}
