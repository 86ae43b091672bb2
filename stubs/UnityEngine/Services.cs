// Stand-in for the Unity engine: Application, PlayerPrefs, Resources, Debug, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        static string dataDir;

        /// <summary>GAME_DATA_DIR, default ./PersistentData, made absolute and created.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataDir == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataDir = Path.GetFullPath(string.IsNullOrEmpty(env) ? "./PersistentData" : env);
                    Directory.CreateDirectory(dataDir);
                }
                return dataDir;
            }
        }

        /// <summary>Logged now, performed at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            Engine.Log("LoadLevel " + index);
            Engine.PendingLevel = index;
            Engine.PendingLevelName = null;
        }
        public static void LoadLevel(string name)
        {
            Engine.Log("LoadLevel " + name);
            Engine.PendingLevel = null;
            Engine.PendingLevelName = name;
        }
        public static void Quit()
        {
            Engine.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }
        /// <summary>
        /// Only logs the address here; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("OpenURL " + url);

        internal static void Reset() => dataDir = null;
    }

    /// <summary>A dictionary written through to PlayerPrefs.txt in persistentDataPath (lines: type TAB key TAB value).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        const string FileName = "PlayerPrefs.txt";

        static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                var path = FilePath;
                if (!File.Exists(path)) return prefs;
                foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    var parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), val = Unescape(parts[2]);
                    switch (parts[0])
                    {
                        case "i": if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) prefs[key] = i; break;
                        case "f": if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) prefs[key] = f; break;
                        case "s": prefs[key] = val; break;
                    }
                }
                return prefs;
            }
        }

        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default: sb.Append(c); break;
                }
            return sb.ToString();
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char n = s[++i];
                sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 't' ? '\t' : n);
            }
            return sb.ToString();
        }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in Prefs)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// Each changed value rewrites the whole file at once, whereas Unity keeps changes in
        /// memory until Save or a normal quit.
        /// </summary>
        static void Set(string key, object value)
        {
            if (key == null) return;
            if (Prefs.TryGetValue(key, out var old) && Equals(old, value)) return;
            Prefs[key] = value;
            Write();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => key != null && Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => key != null && Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => key != null && Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => key != null && Prefs.ContainsKey(key);
        /// <summary>
        /// Empty in this stub because Set has already written the file; in Unity this call writes
        /// pending changes to disk.
        /// </summary>
        public static void Save() { }

        internal static void Reset() => prefs = null;
    }

    public class TextAsset : Object
    {
        readonly string content;
        internal TextAsset(string name, string content) { this.name = name; this.content = content ?? ""; }
        public override string ToString() => content;
    }

    public static class Resources
    {
        /// <summary>GAME_RESOURCES_DIR, else "Resources" beside the binaries.</summary>
        public static string Root
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
            }
        }

        /// <summary>`Root/path.txt` as a TextAsset (read fresh; case-insensitive fallback), else the prefab registered under path, else null.</summary>
        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var file = FindFile(path + ".txt");
            if (file != null)
            {
                try { return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file, Encoding.UTF8)); }
                catch (IOException) { }
            }
            return Engine.Prefabs.TryGetValue(path, out var prefab) && !prefab.destroyed ? prefab : null;
        }

        static string FindFile(string relative)
        {
            var root = Root;
            var exact = Path.Combine(root, relative);
            if (File.Exists(exact)) return exact;
            // Unity's lookup ignores case
            var dir = root;
            var parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string match = null;
                var entries = i == parts.Length - 1 ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
                foreach (var e in entries)
                    if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { match = e; break; }
                if (match == null) return null;
                dir = match;
            }
            return dir;
        }
    }

    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();
        public static void Log(object message) => Engine.Log(Text(message));
        /// <summary>
        /// Unity logs this at error level with no prefix; this stub instead writes it to the engine
        /// log with an "Error: " prefix.
        /// </summary>
        public static void LogError(object message) => Engine.Log("Error: " + Text(message));
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed value here, the same on every machine; Unity returns an identifier for the
        /// actual device.
        /// </summary>
        public static string deviceUniqueIdentifier => "stand-in-device";
    }
}
