// Stand-in for Unity's Android Java bridge (UnityEngine.AndroidJavaClass, AndroidJavaObject,
// AndroidJNI), limited to what src/clAndroidTools.cs calls. It is a plain DEVICE stand-in: no
// Java VM, Android device, network or account is behind it. The few Java classes the game uses
// are answered by a small switch on class and method name (no reflection), from this machine:
//   com.cyvivel.unityandroidtools.AndroidTools
//     mIsConnected(activity)     -> !AndroidStandIn.Offline (Offline defaults to GAME_OFFLINE=1)
//     mGetLocaleLanguageCode()   -> CultureInfo.CurrentCulture language, lower case ("pt", "fr")
//     mGetLocaleCountryCode()    -> its region, upper case ("PT", "BR"), "" for neutral/invariant
//     mCallTelbetorFacebook(activity) -> logged: the plugin would open the maker's Facebook page,
//                                   whose address is inside the native plugin, not known here
//     anything else              -> logged, plain default ("" / false / null)
//   com.unity3d.player.UnityPlayer.currentActivity -> one activity AndroidJavaObject
//   android.content.Intent (setAction, putExtra, setType, ACTION_SEND, EXTRA_*), android.net.Uri
//     .parse -> accepted and kept; activity.startActivity(intent) logs what it would share and
//     records it in AndroidStandIn.StartedActivities.
//   AndroidJNI android.os.Build$VERSION.SDK_INT -> AndroidStandIn.SdkLevel (default 23).
// Every bridge call is recorded in AndroidStandIn.Calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Settings and records of the Android stand-in, for hosts and tests.</summary>
    public static class AndroidStandIn
    {
        private const string Tools = "com.cyvivel.unityandroidtools.AndroidTools";
        private const string Player = "com.unity3d.player.UnityPlayer";
        private const string Activity = "com.unity3d.player.UnityPlayerActivity";
        private const string Intent = "android.content.Intent";
        private const string Uri = "android.net.Uri";

        private static bool? offline;
        private static AndroidJavaObject activity;

        /// <summary>No connectivity. Unset, it follows the environment variable GAME_OFFLINE=1.</summary>
        public static bool Offline
        {
            get { return offline ?? Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1"; }
            set { offline = value; }
        }

        /// <summary>Answer for android.os.Build.VERSION.SDK_INT.</summary>
        public static int SdkLevel { get; set; } = 23;

        /// <summary>Every bridge call, as "Class.method(args)", in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Every intent passed to startActivity, described, in order.</summary>
        public static readonly List<string> StartedActivities = new List<string>();

        public static string LanguageCode
        {
            get
            {
                var c = CultureInfo.CurrentCulture;
                return c.Name.Length == 0 ? string.Empty : c.TwoLetterISOLanguageName.ToLowerInvariant();
            }
        }

        public static string CountryCode
        {
            get
            {
                var c = CultureInfo.CurrentCulture;
                if (c.Name.Length == 0 || c.IsNeutralCulture) return string.Empty;
                try { return new RegionInfo(c.Name).TwoLetterISORegionName.ToUpperInvariant(); }
                catch (ArgumentException) { return string.Empty; }
            }
        }

        /// <summary>Clears the records and the Offline override.</summary>
        public static void Reset()
        {
            offline = null;
            SdkLevel = 23;
            Calls.Clear();
            StartedActivities.Clear();
        }

        internal static T As<T>(object value)
        {
            if (value is T t) return t;
            if (value == null && typeof(T) == typeof(string)) return (T)(object)string.Empty;
            return default(T);
        }

        internal static object GetStatic(string cls, string field)
        {
            Calls.Add(cls + "." + field);
            switch (cls + "." + field)
            {
                case Player + ".currentActivity":
                    return activity ?? (activity = new AndroidJavaObject(Activity));
                case Intent + ".ACTION_SEND": return "android.intent.action.SEND";
                case Intent + ".EXTRA_STREAM": return "android.intent.extra.STREAM";
                case Intent + ".EXTRA_TEXT": return "android.intent.extra.TEXT";
                case Intent + ".EXTRA_SUBJECT": return "android.intent.extra.SUBJECT";
                default:
                    Debug.Log("Android (stand-in): static field " + cls + "." + field + " unknown, plain default");
                    return null;
            }
        }

        internal static object Dispatch(AndroidJavaObject self, string cls, string method, object[] args)
        {
            args = args ?? new object[0];
            string call = cls + "." + method;
            Calls.Add(call + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
            object arg0 = args.Length > 0 ? args[0] : null;
            switch (call)
            {
                case Tools + ".mIsConnected": return !Offline;
                case Tools + ".mGetLocaleLanguageCode": return LanguageCode;
                case Tools + ".mGetLocaleCountryCode": return CountryCode;
                case Tools + ".mCallTelbetorFacebook":
                    Debug.Log("Android (stand-in): AndroidTools.mCallTelbetorFacebook, the native plugin would open the maker's Facebook page (its address is inside the plugin, not known here)");
                    return null;
                case Uri + ".parse":
                    var uri = new AndroidJavaObject(Uri);
                    uri.state["uri"] = arg0;
                    return uri;
                case Intent + ".setAction":
                case Intent + ".setType":
                    self.state[method.Substring(3).ToLowerInvariant()] = arg0;
                    return self;
                case Intent + ".putExtra":
                    self.state["extra " + arg0] = args.Length > 1 ? args[1] : null;
                    return self;
                case Activity + ".startActivity":
                    var what = arg0 is AndroidJavaObject o
                        ? o.className + " {" + string.Join(", ", o.state.Select(kv => kv.Key + "=" + kv.Value)) + "}"
                        : "null";
                    StartedActivities.Add(what);
                    Debug.Log("Android (stand-in): startActivity, would share: " + what);
                    return null;
                default:
                    Debug.Log("Android (stand-in): " + call + " not available here, plain default answer");
                    return null;
            }
        }
    }

    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> state = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            return AndroidStandIn.As<T>(AndroidStandIn.Dispatch(this, className, methodName, args));
        }

        public void Call(string methodName, params object[] args) { AndroidStandIn.Dispatch(this, className, methodName, args); }

        public T GetStatic<T>(string fieldName) { return AndroidStandIn.As<T>(AndroidStandIn.GetStatic(className, fieldName)); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return AndroidStandIn.As<T>(AndroidStandIn.Dispatch(null, className, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args) { AndroidStandIn.Dispatch(null, className, methodName, args); }

        public override string ToString()
        {
            object uri;
            return state.TryGetValue("uri", out uri) && uri != null ? uri.ToString() : className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        private static readonly List<string> handles = new List<string>();

        private static IntPtr Handle(string key)
        {
            int i = handles.IndexOf(key);
            if (i < 0) { handles.Add(key); i = handles.Count - 1; }
            return new IntPtr(i + 1);
        }

        private static string Key(IntPtr handle)
        {
            long i = handle.ToInt64() - 1;
            return i >= 0 && i < handles.Count ? handles[(int)i] : string.Empty;
        }

        public static IntPtr FindClass(string name) { return Handle(name); }

        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return Handle(Key(clazz) + "." + name); }

        public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID)
        {
            string field = Key(fieldID);
            AndroidStandIn.Calls.Add("JNI " + field);
            if (field == "android.os.Build$VERSION.SDK_INT") return AndroidStandIn.SdkLevel;
            Debug.Log("AndroidJNI (stand-in): static int " + field + " unknown, answering 0");
            return 0;
        }
    }
}
