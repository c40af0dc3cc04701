// Plain stand-in for Unity 5's platform classes (Time, Input, Screen, SystemInfo, Application,
// Debug, Resources, TextAsset, LayerMask, QualitySettings, GUI, Gizmos), written for this project.
// Time and Input are advanced by UnityHost.Step; the phone is a 720x1280 Android handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        static float unscaledTime;
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        static float sTimeScale = 1f;
        public static float timeScale
        {
            get => sTimeScale;
            set { if (value < 0f) Debug.LogError("Time.timeScale can't be negative"); else sTimeScale = value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * sTimeScale;
            time += deltaTime;
            unscaledTime += dt;
        }

        internal static void ResetState()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            frameCount = 0;
            sTimeScale = 1f;
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] sTouches = new Touch[0];
        static readonly HashSet<string> sHeld = new HashSet<string>();
        static readonly HashSet<string> sHeldLastFrame = new HashSet<string>();

        public static int touchCount => sTouches.Length;
        public static Touch GetTouch(int index) => sTouches[index];
        public static Touch[] touches => (Touch[])sTouches.Clone();

        public static bool GetButton(string buttonName) => sHeld.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => sHeld.Contains(buttonName) && !sHeldLastFrame.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !sHeld.Contains(buttonName) && sHeldLastFrame.Contains(buttonName);

        /// Host hook (not Unity API): the touches seen by the next UnityHost.Step; cleared after it.
        public static void SetTouches(params Touch[] aTouches) => sTouches = aTouches == null ? new Touch[0] : (Touch[])aTouches.Clone();

        /// Host hook (not Unity API): holds or releases a virtual button until changed again.
        /// GetButtonDown/GetButtonUp compare with the state at the end of the previous step.
        public static void SetButton(string aName, bool aDown) { if (aDown) sHeld.Add(aName); else sHeld.Remove(aName); }

        internal static void EndFrame()
        {
            sTouches = new Touch[0];
            sHeldLastFrame.Clear();
            sHeldLastFrame.UnionWith(sHeld);
        }

        internal static void ResetState()
        {
            sTouches = new Touch[0];
            sHeld.Clear();
            sHeldLastFrame.Clear();
        }
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class SystemInfo
    {
        public static DeviceType deviceType => DeviceType.Handheld;
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isWebPlayer => false;
        /// <summary>
        /// Gives the working directory, unlike Unity, which points at the player's own data folder.
        /// </summary>
        public static string dataPath => Environment.CurrentDirectory;
        public static int targetFrameRate { get; set; } = -1;

        // GAME_SAVE_DIR, else ./save; created when missing.
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.CurrentDirectory, "save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Only writes the URL to the host log, unlike Unity, which opens it in the device's
        /// browser.
        /// </summary>
        public static void OpenURL(string url) => UnityHost.LogSink?.Invoke("OpenURL: " + url);

        internal static void ResetState() => targetFrameRate = -1;
    }

    public static class Debug
    {
        static void Write(string text) => UnityHost.LogSink?.Invoke(text);
        static string Str(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Write(Str(message));
        public static void LogWarning(object message) => Write("Warning: " + Str(message));
        public static void LogError(object message) => Write("Error: " + Str(message));
        // Draws in the editor's scene view only: nothing to show here.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] mBytes;
        public TextAsset(byte[] bytes) { mBytes = bytes ?? new byte[0]; }
        public byte[] bytes => (byte[])mBytes.Clone();
        public string text => new StreamReader(new MemoryStream(mBytes), Encoding.UTF8, true).ReadToEnd();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> sFactories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

        static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        /// Host hook (not Unity API): makes aPath loadable. On its first Load the factory runs in
        /// "asset mode": every GameObject made meanwhile is an asset (not in the scene, never sent
        /// messages). The result is named after the last part of the path and cached until
        /// UnityHost.Reset.
        public static void Register(string aPath, Func<Object> aFactory)
        {
            var p = Norm(aPath);
            sFactories[p] = aFactory;
            sCache.Remove(p);
        }

        public static Object Load(string path)
        {
            var p = Norm(path);
            if (sCache.TryGetValue(p, out var o)) return o;
            if (!sFactories.TryGetValue(p, out var factory)) return null;
            Engine.sAssetMode++;
            try { o = factory(); }
            finally { Engine.sAssetMode--; }
            // As in Unity, an asset is named after its file.
            if (o != null) { o.name = p.Substring(p.LastIndexOf('/') + 1); sCache[p] = o; }
            return o;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        // Every registered path directly in that folder, sorted by path.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var folder = Norm(path);
            var keys = new List<string>();
            foreach (var k in sFactories.Keys)
            {
                int slash = k.LastIndexOf('/');
                if ((slash < 0 ? "" : k.Substring(0, slash)) == folder) keys.Add(k);
            }
            keys.Sort(string.CompareOrdinal);
            var result = new List<Object>();
            foreach (var k in keys) { var o = Load(k, systemTypeInstance); if (o != null) result.Add(o); }
            return result.ToArray();
        }

        /// <summary>
        /// Does nothing, unlike Unity, which frees the asset; the cached object stays, and later
        /// Load calls keep returning it until UnityHost.Reset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        internal static void ResetState() { sFactories.Clear(); sCache.Clear(); }
    }

    public struct LayerMask
    {
        /// <summary>
        /// A fixed name table stands in for the project's layer settings, so NameToLayer and
        /// GetMask know only these names and give -1 or skip any other name.
        /// </summary>
        static readonly Dictionary<string, int> sLayers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "Ground", 8 },
        };

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName) => layerName != null && sLayers.TryGetValue(layerName, out var l) ? l : -1;

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public static class QualitySettings
    {
        static int sLevel = 1;
        /// <summary>
        /// Only stores the index, unlike Unity, which switches the active quality settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => sLevel = index;
        internal static void ResetState() => sLevel = 1;
    }

    // Immediate-mode GUI: nothing is drawn.
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static void DrawTexture(Rect position, Texture image) { }
        internal static void ResetState() { color = Color.white; depth = 0; Gizmos.color = Color.white; }
    }

    // Editor gizmos: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
