// Stand-in for Unity's engine services: Time (advanced only by the player loop), Input (keys the
// host presses), Screen (a fixed size), Random (one seeded generator), PlayerPrefs (kept in a file
// under Application.persistentDataPath), Application, SystemLanguage and Resources.Load.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)Player.Now; }
        }

        public static float deltaTime
        {
            get { return Player.FrameLength; }
        }
    }

    public enum KeyCode
    {
        A,
        M,
        S
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        /// <summary>
        /// The key reads as pressed until the end of the next frame.
        /// </summary>
        internal static void Press(KeyCode key)
        {
            s_Down.Add(key);
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random(0);

        internal static void Seed(int seed)
        {
            s_Random = new System.Random(seed);
        }

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        /// <summary>
        /// The maximum is included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        German,
        Japanese,
        Korean
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
    }

    /// <summary>
    /// Saved as one "key=value" line per entry, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        internal static void Load()
        {
            s_Values.Clear();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        s_Values[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return s_Values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return s_Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in s_Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Returns the view at Resources/path as an asset to instantiate, or null when there is
        /// none.
        /// </summary>
        public static Object Load(string path)
        {
            return View.Load(path);
        }
    }
}
