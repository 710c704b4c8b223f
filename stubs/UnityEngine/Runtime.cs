// Stand-in for Unity's engine: Time, Screen, Input, Debug, PlayerPrefs, Resources, Application, SystemInfo, enums and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has VelocityChange, which is left out here.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        C = 99
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public static class Time
    {
        public static float time => (float)EngineLoop.time;
        public static float deltaTime => EngineLoop.inFixed ? EngineLoop.fixedDelta : EngineLoop.delta;
        public static float unscaledDeltaTime => EngineLoop.unscaledDelta;
        public static int frameCount => EngineLoop.frame;
        public static float timeScale { get { return EngineLoop.scale; } set { EngineLoop.scale = Math.Max(0f, value); } }
    }

    public static class Screen
    {
        public static int width => EngineLoop.ScreenWidth;
        public static int height => EngineLoop.ScreenHeight;
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), hostKeys = new HashSet<KeyCode>();

        public static int touchCount => current.Length;

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= current.Length) throw new ArgumentException("Index out of bounds.");
            return current[index];
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get
            {
                try
                {
                    foreach (string line in File.ReadLines("/proc/meminfo"))
                    {
                        if (line.StartsWith("MemTotal:")) return (int)(long.Parse(line.Substring(9).Trim().Split(' ')[0], CultureInfo.InvariantCulture) / 1024);
                    }
                }
                catch (Exception) { }
                return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
            }
        }
    }

    public static class Debug
    {
        static void Write(string prefix, object message) => EngineLoop.LogHandler?.Invoke(prefix + (message == null ? "Null" : message.ToString()));

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        /// <summary>
        /// The context object is ignored here. In Unity it links the message to that object in the
        /// editor.
        /// </summary>
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        internal static void Drop() { data = null; }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                string path = EngineLoop.PlayerPrefsPath;
                if (!File.Exists(path)) return data;
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    int eq = Split(line);
                    if (eq < 0 || line.Length < eq + 3 || line[eq + 2] != ':') continue;
                    string key = Unescape(line.Substring(0, eq)), val = Unescape(line.Substring(eq + 3));
                    char type = line[eq + 1];
                    CultureInfo ci = CultureInfo.InvariantCulture;
                    if (type == 'i' && int.TryParse(val, NumberStyles.Integer, ci, out int i)) data[key] = i;
                    else if (type == 'f' && float.TryParse(val, NumberStyles.Float, ci, out float f)) data[key] = f;
                    else if (type == 's') data[key] = val;
                }
                return data;
            }
        }

        static int Split(string line)
        {
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '\\') i++;
                else if (line[i] == '=') return i;
            }
            return -1;
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\=");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; }

        public static void Save()
        {
            var sb = new StringBuilder();
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (KeyValuePair<string, object> kv in Data)
            {
                string v = kv.Value is int i ? "i:" + i.ToString(ci) : kv.Value is float f ? "f:" + f.ToString("R", ci) : "s:" + Escape((string)kv.Value);
                sb.Append(Escape(kv.Key)).Append('=').Append(v).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(EngineLoop.PlayerPrefsPath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(EngineLoop.PlayerPrefsPath, sb.ToString(), new UTF8Encoding(false));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Only objects put in the assets dictionary are found here, keyed by the exact path. Unity
        /// instead searches the project's Resources folders.
        /// </summary>
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) && o ? o : null;
    }

    public static class Application
    {
        public static void LoadLevel(string name) => EngineLoop.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string name) => EngineLoop.RequestLoad(name);
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity's HeaderAttribute keeps it in a header
        /// field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type constructor exists here. Unity's RequireComponent also takes two or
        /// three types, kept in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
