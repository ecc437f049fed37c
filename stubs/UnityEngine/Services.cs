// Stand-in of Unity's services: Time (simulated, 0.02 s a frame), Debug, Application, PlayerPrefs (kept in the
// save folder named by SURVIVAL_SAVE_DIR, default ./save), Resources, Input, Screen, LayerMask, SceneManager
// and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public const float frameTime = 0.02f;
        static float _timeScale = 1;
        internal static bool inFixed;
        public static float timeScale { get => _timeScale; set => _timeScale = value; }
        /// <summary>
        /// Read-only and fixed at 0.02 here; in Unity fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float unscaledDeltaTime => frameTime;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameTime * _timeScale;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time += frameTime * _timeScale; unscaledTime += frameTime; }
        internal static void Reset() { _timeScale = 1; time = 0; unscaledTime = 0; frameCount = 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// This is always false here; in Unity it is true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        static void Write(object m, LogType t)
        {
            string s = m?.ToString() ?? "Null";
            Console.WriteLine(t == LogType.Log ? s : t + ": " + s);
            Application.Raise(s, Environment.StackTrace, t);
        }
        public static void Log(object m) => Write(m, LogType.Log);
        public static void LogWarning(object m) => Write(m, LogType.Warning);
        public static void LogError(object m) => Write(m, LogType.Error);
        /// <summary>
        /// The condition passed to listeners is the exception's whole ToString and the stack trace
        /// is the current call stack, unlike Unity, which passes "Type: message" and the
        /// exception's own trace.
        /// </summary>
        public static void LogException(Exception e) => Write(e, LogType.Exception);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string m, string st, LogType t)
        {
            if (logMessageReceived == null) return;
            foreach (LogCallback h in logMessageReceived.GetInvocationList())
                try { h(m, st, t); } catch (Exception) { } // like Unity, a listener's fault does not stop the log
        }
        internal static void Reset() => logMessageReceived = null;

        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("SURVIVAL_SAVE_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        /// <summary>
        /// This only prints the URL; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
        /// <summary>
        /// This only saves the player prefs and the program keeps running; Unity closes the player.
        /// </summary>
        public static void Quit() => PlayerPrefs.Save();
    }

    /// Kept as lines "key<TAB>type<TAB>value" in playerprefs.txt of the save folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, object> P { get { if (prefs == null) Load(); return prefs; } }

        internal static void Load()
        {
            prefs = new Dictionary<string, object>();
            if (!System.IO.File.Exists(File)) return;
            foreach (var line in System.IO.File.ReadAllLines(File))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                var v = string.Join("\t", p.Skip(2)).Replace("\\n", "\n");
                prefs[p[0]] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
            }
        }

        public static void Save() => System.IO.File.WriteAllLines(File, P.Select(kv =>
            kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
            Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture).Replace("\n", "\\n")));

        public static bool HasKey(string k) => P.ContainsKey(k);
        public static void DeleteKey(string k) => P.Remove(k);
        public static void DeleteAll() => P.Clear();
        public static int GetInt(string k, int d = 0) => P.TryGetValue(k, out var v) && v is int i ? i : d;
        public static float GetFloat(string k, float d = 0) => P.TryGetValue(k, out var v) && v is float f ? f : d;
        public static string GetString(string k, string d = "") => P.TryGetValue(k, out var v) && v is string s ? s : d;
        public static void SetInt(string k, int v) => P[k] = v;
        public static void SetFloat(string k, float v) => P[k] = v;
        public static void SetString(string k, string v) => P[k] = v;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Font : Object { }

    public static class Resources
    {
        /// Reads a text file from the Resources folder shipped beside the build.
        public static Object Load(string path)
        {
            // Any matching file comes back as a TextAsset whatever its kind, unlike Unity, which
            // also loads textures, prefabs and other assets.
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(dir, f), null).Replace('\\', '/') == path) : null;
            return file == null ? null : new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = System.IO.File.ReadAllText(file) };
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            // This returns a new, empty object of the given type named by the path, unlike Unity,
            // which returns the built-in asset itself.
            var o = (Object)Activator.CreateInstance(type);
            o.name = path;
            return o;
        }
    }

    public enum KeyCode { None, Space, Return, Escape, A, D, E, P, Q, S, W }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// The host presses a key for the next frame.
        public static void Press(KeyCode k) => down.Add(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        internal static void Clear() => down.Clear();
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920×1080; Unity reports the real window or screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public struct LayerMask
    {
        public int value;
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "Player" };
        public static int NameToLayer(string n) => Array.IndexOf(names, n);
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type type; public RequireComponent(Type t) { type = t; } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.LoadScene(name);
    }
}
