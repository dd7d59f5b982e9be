// Stand-in for the Unity engine: time, input, screen, application, preferences, log and resources.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Application.isEditor is fixed to false in this stub, while Unity returns true when running
    /// inside the editor. Screen.width and Screen.height are plain fields fixed at 800 by 600 here,
    /// while in Unity they are read-only properties that follow the real window. The three DrawLine
    /// overloads draw nothing in this stub, unlike Unity, which draws the line in the Scene view.
    /// </summary>
    public static class Time
    {
        internal static double timeD;
        static float scale = 1;
        public static int frameCount { get; private set; }
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeD; } }
        public static float timeScale { get { return scale; } set { scale = value; } }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Host.FrameTime * scale;
            timeD += (double)Host.FrameTime * scale;
        }

        internal static void Reset() { timeD = 0; scale = 1; frameCount = 0; deltaTime = 0; }
    }

    public enum KeyCode { None, A, C, D, E, Q, S, W, Space, LeftShift, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static HashSet<int> buttons = new HashSet<int>(), lastButtons = new HashSet<int>();
        internal static string typed = "";
        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; private set; }

        internal static void Advance()
        {
            lastKeys = keys;
            keys = new HashSet<KeyCode>(held);
            lastButtons = buttons;
            buttons = new HashSet<int>(buttonsHeld);
            inputString = typed;
            typed = "";
        }

        internal static void Reset()
        {
            held.Clear();
            buttonsHeld.Clear();
            keys = new HashSet<KeyCode>();
            lastKeys = new HashSet<KeyCode>();
            buttons = new HashSet<int>();
            lastButtons = new HashSet<int>();
            typed = "";
            inputString = "";
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !lastButtons.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && lastButtons.Contains(button); }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
        public static bool lockCursor;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static bool isEditor { get { return false; } }

        /// <summary>The level is built at the end of this frame.</summary>
        public static void LoadLevel(int index) { Host.pendingLevel = index; }
        public static void LoadLevel(string name) { Host.pendingLevel = Host.LevelIndex(name); }
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        public static bool HasKey(string key) { return store.ContainsKey(key); }
        public static void SetFloat(string key, float value) { store[key] = value; }
        public static void SetInt(string key, int value) { store[key] = value; }
        public static float GetFloat(string key) { object value; return store.TryGetValue(key, out value) && value is float ? (float)value : 0f; }
    }

    public static class Debug
    {
        static void Write(string line)
        {
            Host.Log.Add(line);
            if (Host.Output != null) Host.Output(line);
        }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
    }

    public static class Resources
    {
        public static Object Load(string path) { GameObject prefab; return Host.prefabs.TryGetValue(path, out prefab) ? prefab : null; }
    }
}
