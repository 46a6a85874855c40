// Stand-in for the Unity engine, written for this project: Time, Debug, PlayerPrefs (saved to a file), SceneManager, Resources/TextAsset, HeaderAttribute and the empty UnityEngine.Rendering namespace.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Time
    {
        internal static double now;
        static float scale = 1f;
        /// <summary>Scaled seconds since the start (or Host.Reset).</summary>
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
    }

    /// <summary>Everything printed goes to Console.Out, errors prefixed "ERROR: ", warnings "WARNING: ".</summary>
    public class Debug
    {
        static string Text(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("WARNING: " + Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("ERROR: " + Text(message));
    }

    /// <summary>
    /// Saved to the file named by PLAYERPREFS_FILE (default PlayerPrefs.txt in the working directory), rewritten on every
    /// change and re-read whenever that path changes. One entry a line: type (i/s), key, value, tab-separated, escaped.
    /// </summary>
    public class PlayerPrefs
    {
        static Dictionary<string, object> data = new Dictionary<string, object>();
        static string loadedFrom;

        static Dictionary<string, object> Data
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                string path = Path.GetFullPath(string.IsNullOrEmpty(v) ? "PlayerPrefs.txt" : v);
                if (path != loadedFrom)
                {
                    loadedFrom = path;
                    data = new Dictionary<string, object>();
                    if (File.Exists(path))
                        foreach (var line in File.ReadAllLines(path))
                        {
                            var f = line.Split('\t');
                            if (f.Length != 3) continue;
                            string key = Unescape(f[1]), val = Unescape(f[2]);
                            if (f[0] == "i" && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) data[key] = i;
                            else if (f[0] == "s") data[key] = val;
                        }
                }
                return data;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            var d = Data;
            if (d.TryGetValue(key, out var old) && old.Equals(value)) return;
            d[key] = value;
            Save();
        }

        public static void Save()
        {
            var d = Data;
            var sb = new StringBuilder();
            foreach (var kv in d)
            {
                string type = kv.Value is int ? "i" : "s";
                string val = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            string dir = Path.GetDirectoryName(loadedFrom);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(loadedFrom, sb.ToString());
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class Resources
    {
        /// <summary>A TextAsset read from Resources/&lt;path&gt;.csv or .txt beside the program; null if none (there are no other assets).</summary>
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var ext in new[] { ".csv", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        /// <summary>Loads the scene the host registered under that name at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
    }
}

namespace UnityEngine.Rendering
{
    // Imported by two scripts, nothing used: the namespace only has to exist.
    internal static class RenderingPlaceholder { }
}
