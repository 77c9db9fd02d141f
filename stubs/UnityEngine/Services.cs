// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug, PlayerPrefs, Resources and settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23 }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, fixedTime, fixedDeltaTime = 0.02f, timeScale = 1;
        public static int frameCount;
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float realtimeSinceStartup => (float)Engine.clock.Elapsed.TotalSeconds;
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = levelLoadTime = 0; fixedDeltaTime = 0.02f; timeScale = 1; frameCount = 0; }
    }

    // A key pressed by the host (SimulateKey) is down, held and up during the next frame.
    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static void SimulateKey(KeyCode key) => pressed.Add(key);
        internal static void NextFrame() { current = pressed; pressed = new HashSet<KeyCode>(); }
        public static bool GetKey(KeyCode key) => current.Contains(key);
        public static bool GetKeyDown(KeyCode key) => current.Contains(key);
        public static bool GetKeyUp(KeyCode key) => current.Contains(key);
        public static bool GetMouseButton(int button) => current.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => current.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => current.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which returns the current value of the named input
        /// axis.
        /// </summary>
        public static float GetAxis(string axisName) => 0;
    }

    public static class Screen
    {
        /// <summary>
        /// Plain fields that nothing here updates, unlike Unity, where width and height are
        /// read-only properties that report the real screen.
        /// </summary>
        public static int width = 1280, height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which switches to the quality level at index.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { }
    }

    // No platform achievement service: reports fail.
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public static void ShowAchievementsUI() { }
        public static void ShowLeaderboardUI() { }
    }

    public static class Handheld { public static void Vibrate() { } }

    public static class Application
    {
        /// <summary>
        /// These three give fixed answers here whatever the machine (always playing, always
        /// Android, always reachable over a local network), unlike Unity, which reports the real
        /// state.
        /// </summary>
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static string persistentDataPath => Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath));
        public static void LoadLevel(string name) => Engine.RequestLevel(Index(name), null);
        public static void LoadLevel(int index) => Engine.RequestLevel(index, null);
        public static AsyncOperation LoadLevelAsync(string name) => LoadLevelAsync(Index(name));
        public static AsyncOperation LoadLevelAsync(int index) { AsyncOperation op = new AsyncOperation(); Engine.RequestLevel(index, op); return op; }
        public static void Quit() { Engine.QuitRequested = true; Engine.SendAll("OnApplicationQuit", null); }
        static int Index(string name) => Engine.SceneIndex(name);
        internal static void Reset() { loadedLevel = 0; loadedLevelName = null; systemLanguage = SystemLanguage.English; targetFrameRate = -1; }
    }

    public static class Debug
    {
        /// <summary>
        /// Output goes to standard error with a plain text prefix, not to the Unity console.
        /// </summary>
        static void Write(string kind, object message) { Console.Error.WriteLine(kind + message); }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    // Kept in a text file, one "key<TAB>i|s<TAB>value" a line; written on Save().
    // The file is $UNITY_PLAYERPREFS, or PlayerPrefs.txt in the working folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        internal static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string p && p != "" ? p : "PlayerPrefs.txt";
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] f = line.Split('\t', 3);
                        if (f.Length < 3) continue;
                        string v = f[2].Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
                        values[f[0]] = f[1] == "i" ? int.Parse(v) : (object)v;
                    }
                return values;
            }
        }
        internal static void Reset() { values = null; }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t")));
        }
    }

    // Reads Assets/Resources/<path> under the root: $UNITY_ASSETS_ROOT, or the first folder holding
    // Assets/Resources found walking up from the working folder or from the program's folder.
    // Text files give a TextAsset; a path with no file gives a blank placeholder (no TextAsset).
    public static class Resources
    {
        static string root;
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExts = { ".xml", ".txt", ".bytes", ".json", ".csv", ".htm", ".html", ".yaml" };
        static string Root
        {
            get
            {
                if (root != null) return root;
                string env = Environment.GetEnvironmentVariable("UNITY_ASSETS_ROOT");
                if (!string.IsNullOrEmpty(env)) return root = env;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return root = d.FullName;
                return null;
            }
        }
        internal static void Reset() { root = null; cache.Clear(); }

        // Case-insensitive, as Unity's asset paths are.
        static string FindFile(string path)
        {
            if (Root == null) return null;
            string dir = Path.Combine(Root, "Assets", "Resources");
            string[] parts = path.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) : null;
                if (dir == null) return null;
            }
            return parts.Length == 0 || !Directory.Exists(dir) ? null : Directory.GetFiles(dir).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), parts[^1], StringComparison.OrdinalIgnoreCase) && textExts.Contains(Path.GetExtension(f).ToLowerInvariant()));
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string file = FindFile(path);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) prefab = false;
            string key = path + "|" + (prefab ? "GameObject" : type.Name);
            if (cache.TryGetValue(key, out Object o) && o) return prefab && type != typeof(Object) && type != typeof(GameObject) ? ((GameObject)o).GetComponent(type) : o;
            if (prefab)
            {
                GameObject g = new GameObject(Path.GetFileName(path), true);
                cache[key] = o = g;
                return type == typeof(Object) || type == typeof(GameObject) ? g : g.GetComponent(type);
            }
            if (type == typeof(TextAsset) && file == null) return null;
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllBytes(file));
            else if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            return cache[key] = o;
        }
        public static void UnloadAsset(Object assetToUnload) { foreach (var p in cache.Where(p => p.Value == (object)assetToUnload).ToList()) cache.Remove(p.Key); }
        /// <summary>
        /// Completes at once and frees nothing, unlike Unity, which unloads assets that are no
        /// longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Finish(); return op; }
    }
}
