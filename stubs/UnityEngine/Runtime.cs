// Stand-in for the Unity engine's runtime services the game calls: Time (a fixed 1/60 s frame), Input
// (set by the player), Debug (prints a line), Application (platform from a setting, the run's folders,
// level loading handed to the player), Screen, SystemInfo, Resources (text assets from data/, blank
// placeholders for the rest), TextAsset and PlayerPrefs (a file in persistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319, Home = 278, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum SystemLanguage { English = 10, Korean = 23, Japanese = 22, Chinese = 6, Unknown = 43 }

    public static class Time
    {
        public const float Frame = 1f / 60f;
        static float s_time;
        public static float timeScale = 1f;
        /// <summary>
        /// deltaTime is always one sixtieth of a second times timeScale, where Unity measures the
        /// real time the last frame took.
        /// </summary>
        public static float deltaTime { get { return Frame * timeScale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return Frame; } }
        public static float fixedDeltaTime = 0.02f;
        public static float time { get { return s_time; } }
        /// <summary>
        /// timeSinceLevelLoad is the same counter as time and a level load does not reset it,
        /// unlike Unity, which restarts it at each load.
        /// </summary>
        public static float timeSinceLevelLoad { get { return s_time; } }
        /// <summary>
        /// realtimeSinceStartup is the frame count times 1/60 rather than a clock reading as in
        /// Unity, so it never changes within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return Engine.FrameCount * Frame; } }
        public static int frameCount { get { return Engine.FrameCount; } }
        internal static void Reset() { s_time = 0f; timeScale = 1f; }
        internal static void Advance() { s_time += deltaTime; }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        static bool s_down, s_wasDown, s_pressedThisFrame, s_releasedThisFrame;
        static Vector3 s_mouse, s_lastMouse;
        static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_keysPending = new HashSet<KeyCode>();
        public static bool multiTouchEnabled;
        public static bool imeIsSelected;
        public static string inputString = "";

        internal static void Reset() { s_down = s_wasDown = false; s_mouse = s_lastMouse = Vector3.zero; s_keysDown.Clear(); s_keysPending.Clear(); }

        /// <summary>The player's hand: where the mouse (or finger) is and whether it is pressed, from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool down) { s_mouse = position; s_down = down; }
        /// <summary>A key pressed for one frame, from the next frame on.</summary>
        public static void PressKey(KeyCode key) { s_keysPending.Add(key); }

        internal static void BeginFrame()
        {
            s_pressedThisFrame = s_down && !s_wasDown;
            s_releasedThisFrame = !s_down && s_wasDown;
            s_wasDown = s_down;
            s_keysDown.Clear();
            foreach (KeyCode k in s_keysPending) s_keysDown.Add(k);
            s_keysPending.Clear();
        }
        internal static void EndFrame() { s_lastMouse = s_mouse; }

        public static Vector3 mousePosition { get { return s_mouse; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_pressedThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_releasedThisFrame; }
        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        /// <summary>
        /// GetKeyUp is always false here, unlike Unity, which reports the frame on which a key is
        /// released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        /// <summary>
        /// A key counts as held only on the frame it was pressed, unlike Unity, where GetKey stays
        /// true for as long as the key is down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_keysDown.Contains(key); }
        public static bool anyKeyDown { get { return s_keysDown.Count > 0 || s_pressedThisFrame; } }
        public static int touchCount { get { return s_down || s_releasedThisFrame ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            return new Touch
            {
                position = s_mouse, deltaPosition = s_mouse - s_lastMouse, tapCount = 1,
                phase = s_pressedThisFrame ? TouchPhase.Began : s_releasedThisFrame ? TouchPhase.Ended : s_mouse != s_lastMouse ? TouchPhase.Moved : TouchPhase.Stationary
            };
        }
        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
    }

    public static class Debug
    {
        /// <summary>
        /// isDebugBuild is always true here, where Unity gives true only in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        static void Write(string kind, object message)
        {
            string line = kind + (message == null ? "Null" : message.ToString());
            Engine.Logs.Add(line);
            if (Engine.Echo) Console.WriteLine(line);
        }
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception e)
        {
            // the first frame of the game's own code says where it happened
            string[] frames = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).ToArray();
            string at = frames.FirstOrDefault(l => !l.StartsWith("at System.") && !l.StartsWith("at UnityEngine.") && !l.StartsWith("at LitJson.")) ?? frames.FirstOrDefault();
            // Only the exception's type, message and one stack frame are logged, where Unity logs
            // the whole stack trace.
            Write("Exception: ", e.GetType().Name + ": " + e.Message + " " + at);
        }
        public static void Break() { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone { get { return m_done; } }
        public float progress { get { return m_done ? 1f : 0f; } }
        public int priority;
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        internal static string s_dataPath = "", s_persistentDataPath = "";
        static string s_level = "";
        public static RuntimePlatform platform
        {
            get { return (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Engine.Setting("platform", "WindowsEditor")); }
        }
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }
        public static string dataPath { get { return s_dataPath; } }
        public static string persistentDataPath { get { return s_persistentDataPath; } }
        /// <summary>
        /// temporaryCachePath is the same folder as persistentDataPath here, while Unity gives a
        /// separate cache folder.
        /// </summary>
        public static string temporaryCachePath { get { return s_persistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(s_dataPath, "StreamingAssets"); } }
        public static int targetFrameRate = 60;
        public static bool runInBackground;
        public static string unityVersion { get { return "4.6.0"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string loadedLevelName { get { return s_level; } }
        public static bool isLoadingLevel { get { return false; } }

        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// OpenURL only logs the address here, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        public static void LoadLevel(string name) { Load(name); }
        public static void LoadLevelAdditive(string name) { Load(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAdditiveAsync(name); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.OnMainThread(() => { Load(name); op.m_done = true; });
            return op;
        }
        static void Load(string name)
        {
            s_level = name;
            Debug.Log("Application: load level " + name);
            if (Engine.LevelLoader != null) Engine.LevelLoader(name);
        }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get { return int.Parse(Engine.Setting("screen_width", "480")); } }
        public static int height { get { return int.Parse(Engine.Setting("screen_height", "800")); } }
        public static float dpi { get { return 160f; } }
        public static int sleepTimeout;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
        public static void SetResolution(int w, int h, bool full) { }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Engine.Setting("device_id", "device-0001"); } }
        public static string deviceModel { get { return "Stand-in"; } }
        public static string deviceName { get { return "Stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { m_text = text; }
        internal string m_text = "";
        internal byte[] m_bytes;
        public string text { get { return m_text; } }
        public byte[] bytes { get { return m_bytes ?? System.Text.Encoding.UTF8.GetBytes(m_text); } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>Text assets come from data/TextAssets; every other missing asset is a blank placeholder.</summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset)) return LoadText(path);
            if (typeof(Component).IsAssignableFrom(type)) return Prefab(path).GetComponent(type);
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                if (type == typeof(Object)) { TextAsset t = LoadText(path); if (t != null) return t; }
                return Prefab(path);
            }
            // Unity's Resources.Load gives null for a missing asset, where this stub builds a new
            // instance instead.
            Object o = (Object)Activator.CreateInstance(type);
            o.name = Path.GetFileName(path);
            return o;
        }

        /// <summary>
        /// LoadAll always gives an empty array here, unlike Unity, which returns every asset found
        /// under the path.
        /// </summary>
        public static Object[] LoadAll(string path) { return new Object[0]; }
        public static Object[] LoadAll(string path, Type type) { return new Object[0]; }
        public static void UnloadUnusedAssets() { }
        public static void UnloadAsset(Object o) { }

        internal static GameObject Prefab(string path)
        {
            Object o;
            Action<GameObject> fill;
            if (s_cache.TryGetValue(path, out o) && o) return (GameObject)o;
            s_cache[path] = o = Engine.PlaceholderAsset(Path.GetFileName(path));
            if (Engine.Prefabs.TryGetValue(path, out fill)) fill((GameObject)o);
            return (GameObject)o;
        }

        static TextAsset LoadText(string path)
        {
            string dir = Path.Combine(Engine.DataDir, "TextAssets");
            string[] found = Directory.Exists(Path.Combine(dir, Path.GetDirectoryName(path) ?? ""))
                ? Directory.GetFiles(Path.Combine(dir, Path.GetDirectoryName(path) ?? ""), Path.GetFileName(path) + ".*")
                : new string[0];
            string f = File.Exists(Path.Combine(dir, path)) ? Path.Combine(dir, path) : found.FirstOrDefault();
            if (f == null) return null;
            return new TextAsset { name = Path.GetFileName(path), m_text = File.ReadAllText(f), m_bytes = File.ReadAllBytes(f) };
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            s_values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) s_values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
            }
        }
        public static void Save()
        {
            File.WriteAllLines(FilePath, s_values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
        }
        /// <summary>
        /// Every set rewrites the whole file at once, where Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { s_values[key] = value; Save(); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def) { string v; return s_values.TryGetValue(key, out v) ? v : def; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { int v; return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float def) { float v; return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def; }
        public static bool HasKey(string key) { return s_values.ContainsKey(key); }
        public static void DeleteKey(string key) { s_values.Remove(key); Save(); }
        public static void DeleteAll() { s_values.Clear(); Save(); }
    }
}
