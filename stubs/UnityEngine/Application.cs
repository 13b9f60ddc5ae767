// Stand-in for Unity's static services: Application, PlayerPrefs, Resources, Time, Input, Screen,
// Debug and the inspector attributes. Logs go to stderr; stdout is the game's screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum SystemLanguage { English, French, German, Italian }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        /// <summary>The machine's language, from the locale's environment variables.</summary>
        public static SystemLanguage systemLanguage {
            get {
                // Reads the first of LC_ALL, LC_MESSAGES and LANG that is set and keys on its
                // first two letters, so "de_DE.UTF-8" gives German; any other or missing locale
                // gives English, where Unity reports the operating system's language from its full
                // list.
                string locale = new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable)
                    .FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? string.Empty;
                switch (locale.Length >= 2 ? locale.Substring(0, 2).ToLowerInvariant() : locale) {
                    case "de": return SystemLanguage.German;
                    case "fr": return SystemLanguage.French;
                    case "it": return SystemLanguage.Italian;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static void LoadLevel(int index) { Engine.RequestLevel(index); }
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Only prints the address to stdout; Unity opens it in the browser or the handler for it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Opening " + url); }
    }

    /// <summary>A dictionary, read from and written to a file at start and quit, as Unity does.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
        internal static void Clear() { prefs.Clear(); }

        public static void Load(string file) {
            prefs.Clear();
            if (!File.Exists(file) || new FileInfo(file).Length == 0) return;
            foreach (KeyValuePair<string, JsonElement> e in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file), json)) {
                string type = e.Value[0].GetString();
                JsonElement v = e.Value[1];
                prefs[e.Key] = type == "i" ? (object)v.GetInt32() : type == "f" ? (object)v.Deserialize<float>(json) : v.GetString();
            }
        }
        public static void Write(string file) {
            Dictionary<string, object[]> data = prefs.ToDictionary(p => p.Key, p => new object[] { p.Value is int ? "i" : p.Value is float ? "f" : "s", p.Value });
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, JsonSerializer.Serialize(data, json));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>A text file under the output's Resources folder; null where there is none.</summary>
        public static Object Load(string path) {
            // Looks only in a Resources folder beside the running program and reads only .txt,
            // .bytes or .json files, as a TextAsset; Unity loads any asset type from the build's
            // Resources folders.
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => f.EndsWith(".txt") || f.EndsWith(".bytes") || f.EndsWith(".json")) : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt; time += deltaTime; frameCount++; }
        internal static void Reset() { time = 0f; deltaTime = 0f; frameCount = 0; }
    }

    public enum KeyCode { Escape, Menu, Home, C, M, R }
    public enum TouchPhase { Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>The input of one frame, set by the host before the frame and cleared after it.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouseDown = new bool[3], mouseHeld = new bool[3], mouseUp = new bool[3];
        static readonly List<Touch> touches = new List<Touch>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>The mouse rests in the middle of the screen until moved.</summary>
        public static Vector3 mousePosition { get; set; } = new Vector3(640f, 360f, 0f);

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButton(int button) { return mouseHeld[button] || mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static void PressKey(KeyCode key) { down.Add(key); }
        public static void SetMouse(int button, bool isDown, bool isHeld, bool isUp) { mouseDown[button] = isDown; mouseHeld[button] = isHeld; mouseUp[button] = isUp; }
        public static void AddTouch(Touch touch) { touches.Add(touch); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>A new world starts with no button held.</summary>
        internal static void Reset() {
            EndFrame();
            held.Clear();
            for (int i = 0; i < 3; i++) mouseHeld[i] = false;
        }
        internal static void EndFrame() {
            down.Clear(); up.Clear(); touches.Clear(); axes.Clear();
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// These start at 1280 by 720 and can be set; in Unity both are read-only and report the
        /// real window.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    // Inspector attributes: markers only; SerializeField also marks what Instantiate copies.
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    /// <summary>
    /// The type is ignored; Unity adds the required component when the script is added in the
    /// editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
