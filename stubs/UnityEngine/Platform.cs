// Stand-in for the Unity engine (UnityEngine): Resources, PlayerPrefs, Input, Screen,
// Application and SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        // The host puts its assets here, by the path the game loads them with.
        public static void Register(string path, Object asset) { s_Assets[path] = asset; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            return s_Assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
        public static void UnloadUnusedAssets() { }
    }

    // Kept in a file, one "key<TAB>value" a line, written on every change. The file is prefs.txt
    // in the working directory, or the one the PREFS_FILE environment variable names.
    public static class PlayerPrefs
    {
        static string s_Path;
        static Dictionary<string, int> s_Values;

        static Dictionary<string, int> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PREFS_FILE") ?? "prefs.txt";
                if (s_Values == null || path != s_Path)
                {
                    s_Path = path;
                    s_Values = new Dictionary<string, int>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] parts = line.Split('\t');
                            s_Values[parts[0]] = int.Parse(parts[1], CultureInfo.InvariantCulture);
                        }
                    }
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "\t" + pair.Value.ToString(CultureInfo.InvariantCulture));
            File.WriteAllLines(s_Path, lines);
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static bool s_Down, s_Held, s_Up;
        public static bool multiTouchEnabled;
        public static Vector3 mousePosition { get; private set; }

        // The host presses for one frame.
        public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }

        // A finger: put down at a point, moved while held, lifted. A tap puts it down and lifts
        // it in one frame.
        public static void Press(Vector3 position)
        {
            mousePosition = position;
            s_Down = s_Held = true;
        }
        public static void Move(Vector3 position) { mousePosition = position; }
        public static void Release()
        {
            s_Held = false;
            s_Up = true;
        }
        public static void Tap()
        {
            Press(mousePosition);
            Release();
        }

        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static bool HasQuit { get; internal set; }
        // Quitting destroys the scene: each live script gets OnDestroy.
        public static void Quit() { HasQuit = true; PlayerLoop.Broadcast("OnDestroy", null); }
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }
}
