// Stand-in for the game engine's platform classes: application, time, input, screen, logging,
// preferences and the phone's Java bridge. Settings come from environment variables (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>The settings of this machine's run, read from environment variables.</summary>
    public static class Settings
    {
        /// <summary>
        /// Settings reads environment variables and falls back to a default when one is unset or
        /// empty, and the engine classes below answer from those settings or from PlayerLoop's
        /// frame state. PlayerPrefs keeps its values in a tab-separated file and tags each one with
        /// i, f or s, so a getter of another type gives its default.
        /// </summary>
        static string env(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        /// <summary>GAME_LANG: the phone's language (en, ja, fr, ...).</summary>
        public static string language { get { return env("GAME_LANG", "en"); } }

        /// <summary>GAME_DEBUG=1: a debug build.</summary>
        public static bool debugBuild { get { return env("GAME_DEBUG", "0") == "1"; } }

        /// <summary>GAME_DATA_DIR: where the save and the preferences are kept.</summary>
        public static string dataDir
        {
            get
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                return env("GAME_DATA_DIR", Path.Combine(home, ".mushroom-farm"));
            }
        }

        /// <summary>GAME_SERVER: host:port that the servers written in the scripts are mapped to.</summary>
        public static string server { get { return env("GAME_SERVER", "127.0.0.1:9"); } }
    }

    public enum SystemLanguage { English, Japanese, French, Italian, Korean, Thai, Indonesian, Chinese }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
    public enum KeyCode { None, Escape }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Settings.dataDir;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (Settings.language)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "fr": return SystemLanguage.French;
                    case "it": return SystemLanguage.Italian;
                    case "ko": return SystemLanguage.Korean;
                    case "th": return SystemLanguage.Thai;
                    case "id": return SystemLanguage.Indonesian;
                    case "zh": return SystemLanguage.Chinese;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static int targetFrameRate { get; set; }

        /// <summary>
        /// This only prints the URL, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }

        /// <summary>
        /// This only sets a flag and ends nothing, unlike Unity, where Quit closes the player.
        /// </summary>
        public static void Quit() { PlayerLoop.quitRequested = true; }

        public static void LoadLevel(string name) { PlayerLoop.requestLevel(name); }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame counts as exactly 1/60 s whatever real time passes, unlike Unity, where
        /// deltaTime follows the measured frame time.
        /// </summary>
        public static float deltaTime { get { return PlayerLoop.FRAME_TIME; } }
        public static float time { get { return PlayerLoop.s_Time; } }
        public static float fixedTime { get { return PlayerLoop.s_Time; } }
        public static float realtimeSinceStartup { get { return PlayerLoop.realtime; } }
    }

    public static class Input
    {
        static bool s_Down, s_Up, s_Escape;

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        /// <summary>
        /// Only button 0 can be pressed, unlike Unity, which also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetKey(KeyCode key) { return key == KeyCode.Escape && s_Escape; }
        public static void ResetInputAxes() { s_Down = s_Up = s_Escape = false; }

        /// <summary>The device's input for the next frame, fed by the player.</summary>
        public static void feed(Vector3 position, bool down, bool up, bool escape)
        {
            mousePosition = position;
            s_Down = down;
            s_Up = up;
            s_Escape = escape;
        }

        public static void tilt(float z) { acceleration = new Vector3(0, 0, z); }

        internal static void endFrame() { s_Down = s_Up = s_Escape = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 640 by 960, unlike Unity, which reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 960; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1048576); } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class Profiler
    {
        public static uint usedHeapSize { get { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return Settings.debugBuild; } }
        public static void Log(object message) { Console.WriteLine(message); }
        internal static void LogException(Exception e) { Console.WriteLine("[exception] " + e); }
    }

    /// <summary>The phone's Java classes: answers the language and the silent mode, and logs.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void Dispose() { }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object result = null;
            if (typeof(T) == typeof(AndroidJavaObject) && methodName == "getDefault") result = new AndroidJavaObject("java.util.Locale");
            else if (typeof(T) == typeof(int) && methodName == "i" && args.Length > 1) Console.WriteLine(args[1]);
            return result == null ? default(T) : (T)result;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            // Locale.toString answers the language setting followed by an underscore, with no
            // country after it.
            if (typeof(T) == typeof(string) && methodName == "toString") return (T)(object)(Settings.language + "_");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Preferences kept in a file in the data folder, written on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_LoadedFrom;

        static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        static Dictionary<string, string> values
        {
            get
            {
                if (s_Values == null || s_LoadedFrom != file)
                {
                    s_LoadedFrom = file;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_Values[unescape(line.Substring(0, tab))] = unescape(line.Substring(tab + 1));
                        }
                }
                return s_Values;
            }
        }

        static string escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        static string unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value) { values[key] = "i" + value; }
        public static void SetFloat(string key, float value) { values[key] = "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = "s" + value; }

        static string raw(string key, char type)
        {
            string v;
            return values.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
        }

        public static int GetInt(string key) { string v = raw(key, 'i'); return v == null ? 0 : int.Parse(v); }
        public static float GetFloat(string key) { string v = raw(key, 'f'); return v == null ? 0 : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return raw(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in values) sb.Append(escape(kv.Key)).Append('\t').Append(escape(kv.Value)).Append('\n');
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
        }
    }
}
