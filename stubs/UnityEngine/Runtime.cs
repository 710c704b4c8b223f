// Stand-in for Unity's engine: Time, Screen, Input, Debug, PlayerPrefs, Resources, Application, SystemInfo, enums and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift = 304,
        Mouse0 = 323, Mouse1, Mouse2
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

    public static class Time
    {
        public static float time => (float)EngineLoop.time;
        public static float deltaTime => EngineLoop.inFixed ? EngineLoop.fixedDelta : EngineLoop.delta;
        public static float fixedDeltaTime { get { return EngineLoop.fixedDelta; } set { EngineLoop.fixedDelta = Math.Max(0.0001f, value); } }
        public static float fixedTime => (float)EngineLoop.fixedTime;
        public static float unscaledTime => (float)EngineLoop.unscaledTime;
        public static float unscaledDeltaTime => EngineLoop.unscaledDelta;
        public static float realtimeSinceStartup => (float)EngineLoop.unscaledTime;
        public static float timeSinceLevelLoad => (float)(EngineLoop.time - EngineLoop.levelTime);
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
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>(), hostKeys = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= current.Length) throw new ArgumentException("Index out of bounds.");
            return current[index];
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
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
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Error: ", exception);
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
        public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; }
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void DeleteAll() { Data.Clear(); }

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

        public static Object Load(string path) => assets.TryGetValue(path, out Object o) && o ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null; }
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static string loadedLevelName => EngineLoop.LoadedSceneName;
        public static void LoadLevel(string name) => EngineLoop.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string name) => EngineLoop.RequestLoad(name);
        public static void Quit() => Debug.Log("Application.Quit called.");
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
