// Stand-in for Unity's platform services: simulated Time, Input set by the host for one frame, Application
// (an Android phone; persistentDataPath = GAME_DATA_DIR), Screen, Debug (to stderr), Gizmos, PlayerPrefs (a JSON file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Time.Advance moves the simulated clock and Input.NextFrame swaps in what was queued, so keys
    /// and finger state set between frames are seen for exactly one frame.
    /// </summary>
    public static class Time
    {
        static double sTime, sUnscaled;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)sTime;
        public static double timeAsDouble => sTime;
        public static float realtimeSinceStartup => (float)sUnscaled;
        public static int frameCount { get; private set; }

        /// <summary>Starts a frame of the given simulated length.</summary>
        public static void Advance(float seconds)
        {
            // deltaTime is not capped here, unlike Unity, which clamps it to
            // Time.maximumDeltaTime; realtimeSinceStartup also grows only by the simulated
            // seconds, not by the wall clock.
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            sUnscaled += seconds;
            sTime += deltaTime;
        }
    }

    public enum KeyCode { None = 0, Space = 32, W = 119, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        struct Finger { public bool held, down, up; public float wheel, mouseX; }

        static readonly HashSet<KeyCode> sNextKeys = new HashSet<KeyCode>(), sKeys = new HashSet<KeyCode>();
        static Finger sNextFinger, sFinger;

        /// <summary>The key is pressed and released during the next frame (the phone's back key is Escape).</summary>
        public static void SetKey(KeyCode key) => sNextKeys.Add(key);
        /// <summary>A tap on the middle of the screen during the next frame.</summary>
        public static void Tap() => Hold(true, true);
        /// <summary>The finger is on the screen during the next frame: put down on it (down), lifted at its end (up),
        /// with the mouse wheel and sideways mouse axes of that frame.</summary>
        public static void Hold(bool down, bool up, float scrollWheel = 0f, float mouseX = 0f) =>
            sNextFinger = new Finger { held = true, down = down, up = up, wheel = scrollWheel, mouseX = mouseX };

        internal static void NextFrame()
        {
            sKeys.Clear();
            sKeys.UnionWith(sNextKeys);
            sNextKeys.Clear();
            sFinger = sNextFinger;
            sNextFinger = default;
        }

        public static bool GetKeyUp(KeyCode key) => sKeys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => sKeys.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && sFinger.down;
        public static bool GetMouseButton(int button) => button == 0 && sFinger.held;
        public static bool GetMouseButtonUp(int button) => button == 0 && sFinger.up;
        /// <summary>
        /// Fixed at the screen centre, unlike Unity, where it follows the pointer.
        /// </summary>
        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        /// <summary>
        /// Always empty, even while Hold simulates a finger, unlike Unity on Android, which lists
        /// each finger on the screen.
        /// </summary>
        public static Touch[] touches => new Touch[0];
        public static int touchCount => 0;
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? sFinger.wheel : axisName == "Mouse X" ? sFinger.mouseX : 0f;
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
        public static event Action quitting;

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Quit()
        {
            Engine.Quit();
            quitting?.Invoke();
            // The player ends, as it does on the phone.
            Environment.Exit(0);
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e)
        {
            string frame = e.StackTrace?.Split('\n')[0].Trim() ?? "";
            Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + frame);
        }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> sPrefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (sPrefs == null)
                    sPrefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : null;
                return sPrefs ??= new Dictionary<string, object>();
            }
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            // Each change rewrites the whole file at once; Unity keeps changes in memory until
            // Save is called or the player quits.
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs));
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out var v) ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : defaultValue;
    }
}
