// Stand-in for Unity's platform services (engine absent): Application, Screen, PlayerPrefs (kept in a file),
// Debug (to stderr), Resources (a registry the game fills, with blank placeholders for missing art) and
// TouchScreenKeyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
    }

    public static class Application
    {
        /// <summary>
        /// Always false and always LinuxPlayer, whatever machine runs the host, whereas Unity
        /// reports the device the player actually runs on.
        /// </summary>
        public static bool isMobilePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>The licence check of the stand-in: never passes.</summary>
        public static bool HasProLicense() => false;
        /// <summary>Writes PlayerPrefs, as quitting does, and ends the host.</summary>
        public static void Quit() { PlayerPrefs.Save(); Host.RequestQuit(); }
    }

    public static class Screen
    {
        // as Unity's player does, the size and mode last set are kept in PlayerPrefs for the next run
        public static int width => PlayerPrefs.GetInt("Screenmanager Resolution Width", 1280);
        public static int height => PlayerPrefs.GetInt("Screenmanager Resolution Height", 720);
        public static bool fullScreen => PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode", 1) == 1;
        /// <summary>
        /// Only the three PlayerPrefs values change, so width, height and fullScreen read the new
        /// values back at once and no window is resized; Unity applies a resolution change when the
        /// current frame finishes.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            PlayerPrefs.SetInt("Screenmanager Resolution Width", width);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", height);
            PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", fullscreen ? 1 : 0);
        }
    }

    public static class Debug
    {
        /// <summary>When set, Log and LogWarning print nothing (errors still print).</summary>
        public static bool Quiet;
        static void Write(string prefix, object message) { Console.Error.WriteLine(prefix + (message?.ToString() ?? "Null")); }
        public static void Log(object message) { if (!Quiet) Write("[log] ", message); }
        public static void LogWarning(object message) { if (!Quiet) Write("[warning] ", message); }
        public static void LogError(object message) { Host.Errors.Add(message?.ToString() ?? "Null"); Write("[error] ", message); }
        public static void LogException(Exception e) => Host.Report(e, "LogException");
    }

    /// <summary>Key-value store persisted to UNITY_PREFS_DIR/playerprefs.prefs (default: the working folder),
    /// written on Save and on Application.Quit. Line format: type TAB escaped-key TAB escaped-value.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_data;
        static string s_file;
        internal static string Folder
        {
            get
            {
                var d = Environment.GetEnvironmentVariable("UNITY_PREFS_DIR");
                return string.IsNullOrEmpty(d) ? Directory.GetCurrentDirectory() : d;
            }
        }
        public static string FilePath => Path.Combine(Folder, "playerprefs.prefs");

        static Dictionary<string, object> Data
        {
            get
            {
                if (s_data == null || s_file != FilePath) Reload();
                return s_data;
            }
        }
        /// <summary>Re-reads the file (from the folder UNITY_PREFS_DIR names now).</summary>
        public static void Reload()
        {
            s_file = FilePath;
            s_data = new Dictionary<string, object>();
            if (!File.Exists(s_file)) return;
            foreach (var line in File.ReadAllLines(s_file, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                var key = Unescape(parts[1]); var val = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) s_data[key] = i; break;
                    case "f": if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) s_data[key] = f; break;
                    case "s": s_data[key] = val; break;
                }
            }
        }
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var p in Data)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                string val = p.Value is float fl ? fl.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllText(s_file, sb.ToString(), new UTF8Encoding(false));
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteAll() { Data.Clear(); }
    }

    /// <summary>Assets by path: what the game registers (prefabs ...) and, for missing art, blank placeholders.</summary>
    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> s_registry = new List<KeyValuePair<string, Object>>();
        static readonly Dictionary<(string, Type), Object> s_placeholders = new Dictionary<(string, Type), Object>();
        static string Norm(string p) => (p ?? "").Replace('\\', '/').Trim().Trim('/');

        public static void Register(string path, Object asset)
        {
            path = Norm(path);
            s_registry.RemoveAll(p => string.Equals(p.Key, path, StringComparison.OrdinalIgnoreCase));
            s_registry.Add(new KeyValuePair<string, Object>(path, asset));
        }
        internal static void ResetRegistry() { s_registry.Clear(); s_placeholders.Clear(); }

        static Object Match(Object o, Type type)
        {
            if (Object.IsNull(o)) return null;
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return null;
        }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Norm(path);
            foreach (var p in s_registry)
                if (string.Equals(p.Key, path, StringComparison.OrdinalIgnoreCase)) { var m = Match(p.Value, systemTypeInstance); if (m != null) return m; }
            // Unity's Resources.Load gives null when no asset is at the path; here sprites,
            // textures, materials, audio clips, meshes and shaders get a placeholder instead,
            // cached per path and type, and only other types give null, with a warning.
            return Placeholder(path, systemTypeInstance);
        }
        static Object Placeholder(string path, Type type)
        {
            if (s_placeholders.TryGetValue((path, type), out var o) && !Object.IsNull(o)) return o;
            if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4) { name = path }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(AudioClip)) o = new AudioClip();
            else if (type == typeof(Mesh)) o = new Mesh();
            else if (type == typeof(Shader)) o = Shader.Find(path);
            else
            {
                Debug.LogWarning("Resources.Load: nothing registered at '" + path + "' (" + type.Name + ")");
                return null;
            }
            o.name = path;
            s_placeholders[(path, type)] = o;
            return o;
        }
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            path = Norm(path);
            return s_registry.Where(p => path.Length == 0 || string.Equals(p.Key, path, StringComparison.OrdinalIgnoreCase)
                                      || p.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase))
                             .Select(p => Match(p.Value, type)).Where(o => o != null).ToArray();
        }
    }

    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7, Social = 9, Search = 10 }

    /// <summary>The on-screen keyboard: there is none; text, done and wasCanceled are what the code (or a test) sets.</summary>
    public class TouchScreenKeyboard
    {
        /// <summary>
        /// Every argument but text is ignored, and active starts true; Unity uses the keyboard type
        /// and flags to set up the on-screen keyboard it opens.
        /// </summary>
        public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            this.text = text ?? ""; active = true;
        }
        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; set; }
        public bool wasCanceled { get; set; }
    }
}
