// Stand-in for the Unity engine's runtime services that the game's scripts call: Time, Input (gyro,
// touches, mouse, keys), Screen, Application, PlayerPrefs (kept in a file that the host names), Debug
// and Resources. The host (Host.cs) sets what a phone would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>1/60 s a frame; the physics step inside FixedUpdate.</summary>
        public static float deltaTime { get { return Host.inFixedStep ? fixedDeltaTime : 1 / 60f; } }
        /// <summary>
        /// Read-only here, unlike Unity, where fixedDeltaTime can also be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public class Gyroscope
    {
        public bool enabled;
        public float updateInterval;
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
        public Vector3 rotationRate { get; internal set; }
        public Vector3 rotationRateUnbiased { get; internal set; }
        public Vector3 userAcceleration { get; internal set; }
    }

    public struct Touch { }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static Touch[] currentTouches = new Touch[0];
        internal static bool mouseDown;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Gyroscope gyro { get; internal set; } = new Gyroscope();
        public static Touch[] touches { get { return currentTouches; } }
        /// <summary>
        /// Only button 0 can report a press in this stub, whereas Unity also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Host.loadedLevel; } }

        /// <summary>The scene at that build index replaces this one at the end of the frame.</summary>
        public static void LoadLevel(int index) { Host.pendingScene = index; }

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns an AsyncOperation to track the load.
        /// </summary>
        public static void LoadLevelAsync(int index) { Host.pendingScene = index; }

        public static void Quit() { Host.quit = true; PlayerPrefs.Save(); }
    }

    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    /// <summary>Values live in memory; Save writes them to the host's file, one "type key value" a line.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        static string file;

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string")
                + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
            {
                if (f[0] == "int") values[f[1]] = int.Parse(f[2], CultureInfo.InvariantCulture);
                else if (f[0] == "float") values[f[1]] = float.Parse(f[2], CultureInfo.InvariantCulture);
                else values[f[1]] = f[2];
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.log(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// The context is ignored in this stub. In Unity it marks the object the message refers to
        /// in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/NAME.asset beside the program: one "field: value" a line
        /// (bools as 0 or 1); null when there is no such file.</summary>
        public static T Load<T>(string path) where T : ScriptableObject, new()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            if (!File.Exists(file)) return null;
            T asset = new T();
            asset.name = path;
            foreach (string line in File.ReadAllLines(file))
            {
                int colon = line.IndexOf(':');
                FieldInfo f = colon < 0 ? null : typeof(T).GetField(line.Substring(0, colon).Trim());
                if (f == null) continue;
                string v = line.Substring(colon + 1).Trim();
                f.SetValue(asset, f.FieldType == typeof(bool) ? v == "1" || v == "true" : Convert.ChangeType(v, f.FieldType, CultureInfo.InvariantCulture));
            }
            return asset;
        }
    }
}
