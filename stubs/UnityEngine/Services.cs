// Stand-ins for Unity's services: Time, Input, Screen, Application, PlayerPrefs, Resources,
// scenes, GUILayout and the Android bridge (a plain stand-in of the app's activity: prints, grants nothing).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each frame advances time by exactly this step times timeScale, unlike Unity, where
        /// deltaTime follows the real time between frames.
        /// </summary>
        public const float frameTime = 1f / 60f;
        static double now;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time => (float)now;
        public static double timeAsDouble => now;
        internal static void Advance() { deltaTime = frameTime * timeScale; now += deltaTime; }
        internal static void Reset() { now = 0; timeScale = 1; deltaTime = 0; }
    }

    public enum KeyCode { None, Space, D, Escape, Return, Backspace }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static bool down, up;
        static Vector3 mouse = new Vector3(360, 640, 0);
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static int touchCount => down ? 1 : 0;
        /// <summary>
        /// This stub ignores the index and always reports phase Began at the mouse position, unlike
        /// Unity, which reports each touch's own phase and position.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Began, position = mouse };
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        // Host side: a tap presses and releases button 0 (touch 0 begins) in this frame.
        public static void HostTap(Vector2 position) { mouse = position; down = up = true; }
        public static void HostKey(KeyCode key, bool pressed)
        {
            if (pressed) keysDown.Add(key);
            else keysUp.Add(key);
        }
        internal static void EndFrame() { down = up = false; keysDown.Clear(); keysUp.Clear(); }
        internal static void Clear() { EndFrame(); mouse = new Vector3(360, 640, 0); }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub fixes the size at 720 by 1280, unlike Unity, which reports the actual screen
        /// resolution.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool isEditor => false;
        public static void OpenURL(string url) => Engine.Print("open URL " + url);
        public static void Quit() { Engine.Print("quit"); Engine.quit = true; }
    }

    // An in-memory store.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => store[key] = value;
        public static string GetString(string key, string defaultValue = "") => store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => store[key] = value;
        public static bool HasKey(string key) => store.ContainsKey(key);
        public static void DeleteAll() => store.Clear();
        /// <summary>
        /// Does nothing here, whereas Unity writes the stored preferences to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object =>
            Engine.resources.Where(r => r.Key == path.TrimEnd('/') && r.Value is T).Select(r => (T)r.Value).ToArray();
    }

    public static class GUILayout
    {
        public static void Label(string text) => Engine.Gui("label: " + text);
        public static bool Button(string text)
        {
            Engine.Gui("button: " + text);
            return Engine.guiClicks.Contains(text);
        }
        public static void BeginHorizontal() => Engine.Gui("begin horizontal");
        public static void EndHorizontal() => Engine.Gui("end horizontal");

        // Host side: GUILayout.Button(text) returns true in the next frame.
        public static void HostClick(string text) => Engine.guiClicks.Add(text);
    }

    public class AndroidJavaObject : IDisposable
    {
        internal string className;
        public AndroidJavaObject(string className) { this.className = className; }
        /// <summary>
        /// This stub prints the call instead of invoking a Java method as Unity does.
        /// </summary>
        public void Call(string methodName, params object[] args) => Engine.Print("android: " + methodName + "(" + string.Join(", ", args) + ")");
        public T Call<T>(string methodName, params object[] args)
        {
            T answer = Engine.AndroidAnswers.TryGetValue(methodName, out object v) ? (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture) : default(T);
            Engine.Print("android: " + methodName + "(" + string.Join(", ", args) + ") -> " + answer);
            return answer;
        }
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T);
        // Holds no Java reference, so there is nothing to release.
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame; an unknown name is reported and changes nothing.
        public static void LoadScene(string sceneName)
        {
            if (Engine.InBuild(sceneName)) Engine.pendingScene = sceneName;
        }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
