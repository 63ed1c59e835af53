// Stand-in for Unity's engine services (UnityEngine): Time, Debug, Application, PlayerPrefs,
// Resources, Input, JsonUtility, Screen, SystemInfo, ScreenCapture, Gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float timeScale { get => scale; set => scale = value < 0 ? 0 : value; }
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static void Advance()
        {
            deltaTime = Engine.FrameTime * scale;
            time += deltaTime;
            // Real time advances by the fixed frame time each frame, not by the wall clock as in
            // Unity, so it speeds up or slows down with the loop.
            realtimeSinceStartup += Engine.FrameTime;
        }
        internal static void Reset() { scale = 1f; deltaTime = 0; time = 0; realtimeSinceStartup = 0; }
    }

    public static class Debug
    {
        /// <summary>Every line logged since the start, for the start program and the tests.</summary>
        public static readonly List<string> History = new List<string>();
        /// <summary>
        /// This is always false here, whereas Unity reports true in the Editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Write(message?.ToString());
        public static void LogError(object message) => Write("error: " + message);

        internal static void Write(string line)
        {
            lock (History) History.Add(line);
            string file = Environment.GetEnvironmentVariable("GAME_LOG");
            if (string.IsNullOrEmpty(file)) Console.Error.WriteLine(line);
            else File.AppendAllText(file, line + Environment.NewLine);
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>The game runs as the phone build for Android.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string identifier => "com.game.runner";
        /// <summary>The build's version, "1.0.0"; GAME_VERSION sets another, as an older install.</summary>
        public static string version => Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".runner-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// No browser or app is opened; the address is only printed and added to the log history,
        /// whereas Unity hands it to the system.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("open url: " + url);
            lock (Debug.History) Debug.History.Add("open url: " + url);
        }
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            Engine.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, object> Values => values ??= Load();

        static Dictionary<string, object> Load() =>
            File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
        internal static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        /// <summary>
        /// Each set or delete writes the whole file at once, whereas Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = (long)value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly List<(string path, Object asset)> registry = new List<(string, Object)>();

        /// <summary>Registers an asset under a Resources path (what the project's Resources folders hold).</summary>
        public static void Register(string path, Object asset) => registry.Add((path, asset));
        internal static void Clear() => registry.Clear();

        public static Object Load(string path) => Load<Object>(path);
        public static T Load<T>(string path) where T : Object
        {
            Object found = registry.FirstOrDefault(r => r.path == path && (r.asset is T || r.asset is GameObject g && g.GetComponent<T>() != null)).asset;
            if (found is GameObject go && !typeof(GameObject).IsAssignableFrom(typeof(T)) && typeof(T) != typeof(Object)) return go.GetComponent<T>();
            if (found == null && typeof(T).IsAssignableFrom(typeof(TextAsset))) found = LoadText(path);
            return found as T;
        }
        public static Object[] LoadAll(string path) =>
            registry.Where(r => r.path == path || r.path.StartsWith(path + "/")).Select(r => r.asset).ToArray();

        static TextAsset LoadText(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public enum KeyCode { E = 101, Q = 113, S = 115, W = 119 }

    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Queue<Touch?> touches = new Queue<Touch?>();
        static Touch? touch;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touch == null ? 0 : 1;
        /// <summary>
        /// The index is ignored, and there is at most one touch; unlike Unity, which tracks several
        /// fingers, every index gives that touch, and reading it with no touch down throws.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;

        /// <summary>The key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        /// <summary>One touch state a frame, from the next frame on (null: no finger).</summary>
        public static void QueueTouches(IEnumerable<Touch?> perFrame) { foreach (var t in perFrame) touches.Enqueue(t); }
        internal static void BeginFrame() => touch = touches.Count > 0 ? touches.Dequeue() : null;
        internal static void EndFrame() => down.Clear();
        internal static void Clear() { down.Clear(); touches.Clear(); touch = null; }
    }

    public static class JsonUtility
    {
        /// <summary>Unity's rules: serialized fields only (public or [SerializeField]), no properties; what doesn't fit is skipped.</summary>
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t) => Cloner.SerializedFields(t).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        /// <summary>An object or array where a string is expected is skipped, as Unity leaves that field alone.</summary>
        class SkipMismatch : JsonConverter
        {
            public override bool CanConvert(Type t) => t == typeof(string);
            public override bool CanWrite => false;
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                if (r.TokenType != JsonToken.StartObject && r.TokenType != JsonToken.StartArray) return r.Value?.ToString();
                r.Skip();
                return existing;
            }
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            Converters = { new SkipMismatch() },
            Error = (s, e) => e.ErrorContext.Handled = true,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        /// <summary>
        /// Every error is marked handled, so invalid JSON throws nothing here, unlike Unity, which
        /// throws an ArgumentException.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>Megabytes of memory of the simulated phone; GAME_MEMORY_MB sets it.</summary>
        public static int systemMemorySize => int.TryParse(Environment.GetEnvironmentVariable("GAME_MEMORY_MB"), out int m) ? m : 3000;

        /// <summary>The phone's own id, made once and kept with its data (GAME_DATA_DIR).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id");
                // Unity reads this id from the device, but here it is a random id stored in the
                // data folder, so a new folder or a deleted file gives a new id.
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file);
            }
        }
    }

    public static class ScreenCapture
    {
        /// <summary>There is no renderer: the file name is logged.</summary>
        public static void CaptureScreenshot(string filename, int superSize = 1) => Debug.Log("screenshot: " + filename);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// The Gizmos methods draw nothing and only the color is stored, whereas Unity draws them
        /// in the Scene view.
        /// </summary>
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
