// Stand-in for the Unity engine (no engine; nothing is drawn): PlayerPrefs kept in a file, Application as a
// standalone player, Debug to the console, scenes whose roots the host makes, Input/Screen/SystemInfo and
// the platform odds and ends (Android bridge, Social, crash reporting) as plain stand-ins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, A = 97, B = 98, C = 99, G = 103, H = 104, L = 108, M = 109, P = 112, R = 114, S = 115, T = 116, Y = 121,
        KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, DownArrow = 274
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine("[" + type + "] " + text);
            Application.RaiseLog(text, type == LogType.Exception ? ((Exception)message).StackTrace : "", type);
        }
    }

    public static class Application
    {
        static string s_PersistentDataPath;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        /// <summary>Raised by every Debug.Log* call.</summary>
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var h = logMessageReceived;
            if (h != null) h(condition, stackTrace, type);
        }

        public static RuntimePlatform platform
        {
            get { return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }
        public static bool isEditor { get { return false; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The host may set these from the client's settings.</summary>
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Client";
        public static string identifier { get; set; } = "com.Company.ProductName";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        /// <summary>Settable by host and tests; default: a folder under the user's local application data (or temp).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string b = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(b)) b = Path.GetTempPath();
                    s_PersistentDataPath = Path.Combine(b, "UnityStandIn", productName);
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>The last URL the code asked to open (nothing is opened).</summary>
        public static string LastOpenedURL { get; private set; }
        public static void OpenURL(string url) { LastOpenedURL = url; Console.WriteLine("[OpenURL] " + url); }

        /// <summary>Set once the code asked to quit; the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }
        public static void Quit()
        {
            QuitRequested = true;
            foreach (var b in EngineLoop.SceneObjects().SelectMany(g => g.m_Components).OfType<MonoBehaviour>().ToArray())
                EngineLoop.Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
        /// <summary>Web player only: nothing happens here.</summary>
        public static void ExternalCall(string functionName, params object[] args) { }
        /// <summary>Calls back at once with no advertising id and tracking off: there is none on this device.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { delegateMethod(string.Empty, false, "no advertising id"); return true; }
    }

    /// <summary>Kept as JSON in prefs.json under Application.persistentDataPath; written on Save (and on Quit).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "prefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }
        static string Get(string key, char kind) { string v; return Values.TryGetValue(key, out v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null; }

        public static void SetInt(string key, int value) { Values[key] = "i:" + value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { var v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = "s:" + value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "prefs.json"), JsonSerializer.Serialize(Values)); }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>No touches, keys or buttons unless the host sets them (SetTouches, SetMouseButton, SetKey, mousePosition).
    /// As the engine does on a touch screen, while a finger is down the object whose collider is under it gets
    /// OnMouseEnter/Over/Exit, the one pressed OnMouseDown, then OnMouseDrag, and on release OnMouseUp (and OnMouseUpAsButton
    /// and, as the event system gives it, OnPointerClick if still under it).</summary>
    public static class Input
    {
        static GameObject s_Over, s_Pressed;

        static Touch[] s_Touches = new Touch[0];
        static readonly bool[] s_Buttons = new bool[3], s_LastButtons = new bool[3];
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_LastKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }
        public static void SetMouseButton(int button, bool pressed) { s_Buttons[button] = pressed; }
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) s_Keys.Add(key); else s_Keys.Remove(key); }

        public static bool GetMouseButton(int button) { return s_Buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return s_Buttons[button] && !s_LastButtons[button]; }
        public static bool GetMouseButtonUp(int button) { return !s_Buttons[button] && s_LastButtons[button]; }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_LastKeys.Contains(key); }
        public static float GetAxis(string axisName) { return 0f; }

        internal static void SendMouseEvents()
        {
            // A touch screen has no pointer without a finger on it.
            if (!GetMouseButton(0) && !GetMouseButtonUp(0))
            {
                Send(s_Over, "OnMouseExit");
                s_Over = null;
                return;
            }
            var hit = Physics.UnderPointer(mousePosition);
            if (hit != s_Over) { Send(s_Over, "OnMouseExit"); Send(hit, "OnMouseEnter"); s_Over = hit; }
            Send(hit, "OnMouseOver");
            if (GetMouseButtonDown(0)) { s_Pressed = hit; Send(hit, "OnMouseDown"); }
            else if (GetMouseButton(0)) Send(s_Pressed, "OnMouseDrag");
            if (!GetMouseButtonUp(0)) return;
            Send(s_Pressed, "OnMouseUp");
            if (hit != null && hit == s_Pressed) { Send(hit, "OnMouseUpAsButton"); Send(hit, "OnPointerClick", new EventSystems.PointerEventData(null) { position = mousePosition }); }
            s_Pressed = null;
        }
        static void Send(GameObject go, string message, object value = null)
        {
            if (go == null) return;
            foreach (var b in go.GetComponents<MonoBehaviour>()) if (b.m_Live) EngineLoop.Call(b, message, value, value != null);
        }

        // "Down"/"Up" hold for the one frame after the host changed a state.
        internal static void EndFrame() { Array.Copy(s_Buttons, s_LastButtons, 3); s_LastKeys.Clear(); s_LastKeys.UnionWith(s_Keys); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>Stable per machine and user: derived from their names.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var sha = SHA1.Create())
                    return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName)).Select(b => b.ToString("x2")));
            }
        }
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() { return Environment.StackTrace; }
    }

    /// <summary>There is no Java side here: every call returns the default value; a static Java object field is a handle that does nothing.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
        public void Set<T>(string fieldName, T val) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Sign-in stand-in: the local user is never authenticated.</summary>
    public static class Social
    {
        static SocialPlatforms.ISocialPlatform s_Active = new SocialPlatforms.Local();
        public static SocialPlatforms.ISocialPlatform Active { get { return s_Active; } set { s_Active = value; } }
        public static SocialPlatforms.ILocalUser localUser { get { return s_Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    using System;

    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public string id { get { return ""; } }
        public string userName { get { return ""; } }
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
    }
}

namespace UnityEngine.CrashLog
{
    /// <summary>Reports nothing.</summary>
    public static class CrashReporting
    {
        public static void Init(string cloudProjectId, string appVersion = "", string userId = "") { }
    }
}

namespace UnityEngine.Analytics
{
    internal static class NamespaceAnchor { }
}
