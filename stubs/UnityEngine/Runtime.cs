// Stand-in for the Unity engine (not Unity): time, keyboard input, saved preferences, the
// application, logging, the clipboard and Android's Java bridge (which only prints its calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at one thirtieth of a second on every frame, unlike Unity, which measures how long
        /// the last frame took.
        /// </summary>
        public static float deltaTime => 1f / 30f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, LeftArrow, RightArrow, UpArrow, DownArrow, Space, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static void Press(KeyCode k) => pressed.Add(k);
        internal static void BeginFrame() { down.UnionWith(pressed); pressed.Clear(); }
        internal static void EndFrame() => down.Clear();
        internal static void Clear() { pressed.Clear(); down.Clear(); }
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
    }

    /// <summary>
    /// Keys and values kept in a JSON file under Application.persistentDataPath, written at the
    /// end of each frame that changed them (and by Save).
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static bool dirty;
        static string file;
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                values = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                    : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        /// <summary>Writes what changed, then drops what is held in memory: the next read reopens the file.</summary>
        public static void Reload() { Save(); values = null; }
        static void Set(string key, object v)
        {
            Values[key] = JsonSerializer.SerializeToElement(v);
            dirty = true;
        }
        public static void Save()
        {
            if (!dirty) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
            dirty = false;
        }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); dirty = true; }
        public static void SetString(string key, string v) => Set(key, v);
        public static string GetString(string key, string d = "") =>
            Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : d;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>The folder of saved files: $PERSISTENT_DATA_PATH, else a folder in the user's data.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string p && p != ""
                ? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "stairs");
        /// <summary>
        /// Starts at 30, unlike Unity, where the default is -1, which leaves the platform's own
        /// rate in place.
        /// </summary>
        public static int targetFrameRate { get; set; } = 30;
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("open URL: " + url);
        /// <summary>Ends the program at the end of this frame, as the start's quit does.</summary>
        public static void Quit() { Engine.Print("application quit"); Engine.Quitting = true; }

        static readonly Dictionary<string, SystemLanguage> codes = new Dictionary<string, SystemLanguage>
        {
            ["af"] = SystemLanguage.Afrikaans, ["ar"] = SystemLanguage.Arabic, ["eu"] = SystemLanguage.Basque,
            ["be"] = SystemLanguage.Belarusian, ["bg"] = SystemLanguage.Bulgarian, ["ca"] = SystemLanguage.Catalan,
            ["cs"] = SystemLanguage.Czech, ["da"] = SystemLanguage.Danish, ["nl"] = SystemLanguage.Dutch,
            ["en"] = SystemLanguage.English, ["et"] = SystemLanguage.Estonian, ["fo"] = SystemLanguage.Faroese,
            ["fi"] = SystemLanguage.Finnish, ["fr"] = SystemLanguage.French, ["de"] = SystemLanguage.German,
            ["el"] = SystemLanguage.Greek, ["he"] = SystemLanguage.Hebrew, ["hu"] = SystemLanguage.Hungarian,
            ["is"] = SystemLanguage.Icelandic, ["id"] = SystemLanguage.Indonesian, ["it"] = SystemLanguage.Italian,
            ["ja"] = SystemLanguage.Japanese, ["ko"] = SystemLanguage.Korean, ["lv"] = SystemLanguage.Latvian,
            ["lt"] = SystemLanguage.Lithuanian, ["nb"] = SystemLanguage.Norwegian, ["no"] = SystemLanguage.Norwegian,
            ["pl"] = SystemLanguage.Polish, ["pt"] = SystemLanguage.Portuguese, ["ro"] = SystemLanguage.Romanian,
            ["ru"] = SystemLanguage.Russian, ["sh"] = SystemLanguage.SerboCroatian, ["sk"] = SystemLanguage.Slovak,
            ["sl"] = SystemLanguage.Slovenian, ["es"] = SystemLanguage.Spanish, ["sv"] = SystemLanguage.Swedish,
            ["th"] = SystemLanguage.Thai, ["tr"] = SystemLanguage.Turkish, ["uk"] = SystemLanguage.Ukrainian,
            ["vi"] = SystemLanguage.Vietnamese,
        };
        /// <summary>The language of $LANG (zh_CN and zh_SG simplified, other zh traditional); English when unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.')[0];
                var code = lang.Split('_')[0].ToLowerInvariant();
                if (code == "zh") return lang.EndsWith("CN") || lang.EndsWith("SG") ? SystemLanguage.ChineseSimplified : SystemLanguage.ChineseTraditional;
                return codes.TryGetValue(code, out var l) ? l : SystemLanguage.English;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
    }

    public static class GUIUtility
    {
        static string buffer = "";
        public static string systemCopyBuffer
        {
            get => buffer;
            // The value stays in this field and is printed, and the getter returns that field.
            // Unity reads and writes the system clipboard.
            set { buffer = value; Engine.Print("clipboard: " + value); }
        }
    }

    /// <summary>Android's Java bridge: there is no Android here, so each call is printed.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Engine.Print($"android: new {className}({Args(args)})");
        }
        protected AndroidJavaObject(string className, bool quiet) { this.className = className; }
        protected static string Args(object[] args) => string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a?.ToString()));
        public void Call(string method, params object[] args) => Engine.Print($"android: {className}.{method}({Args(args)})");
        public T Call<T>(string method, params object[] args) { Call(method, args); return Result<T>(method); }
        public T GetStatic<T>(string field) { Engine.Print($"android: {className}.{field}"); return Result<T>(field); }
        public T CallStatic<T>(string method, params object[] args) { Call(method, args); return Result<T>(method); }
        /// <summary>
        /// A real Java call in Unity returns what Java gives back. Here a string result is the
        /// class name and member name joined by a dot, and an AndroidJavaObject result is a new
        /// quiet object with that joined name. Any other type gives its default.
        /// </summary>
        protected T Result<T>(string name) =>
            typeof(T) == typeof(string) ? (T)(object)(className + "." + name)
            : typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(className + "." + name, true)
            : default;
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
