// Stand-in for the Unity engine: input, preferences, the application and the screen, set by the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        D = 100,
        F = 102,
        UpArrow = 273,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; set; }
        public static int touchCount { get; set; }
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        // True only in the frame after the key went down.
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
            {
                held.Remove(key);
            }
            else if (held.Add(key))
            {
                pressed.Add(key);
            }
        }

        internal static void EndFrame() { pressed.Clear(); }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            acceleration = Vector3.zero;
            touchCount = 0;
            mousePosition = Vector3.zero;
        }
    }

    // Kept in memory and, once the host names a file, in that file as key=value lines.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int at = line.LastIndexOf('=');
                    values[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
                }
            }
        }

        public static int GetInt(string key)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null)
            {
                List<string> lines = new List<string>();
                foreach (KeyValuePair<string, int> pair in values)
                {
                    lines.Add(pair.Key + "=" + pair.Value);
                }
                File.WriteAllLines(file, lines);
            }
        }

        public static void DeleteAll()
        {
            values.Clear();
            // The file is no longer written to but keeps its old lines, so a later UseFile on the
            // same path loads them again; Unity's DeleteAll removes the stored keys as well.
            file = null;
        }
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static int loadedLevel { get; internal set; }

        // A player built for this machine, not the editor.
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void Quit() { Engine.QuitRequested = true; }

        // The scene is built again at the end of the frame.
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public enum TextAnchor { MiddleCenter }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is ignored; Unity uses it to place the script in the editor's Add
        /// Component menu.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }
}
