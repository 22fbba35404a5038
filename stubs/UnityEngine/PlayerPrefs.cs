// Stand-in for the Unity engine (not the game's code): PlayerPrefs, kept in a text file whose
// place the host may set (FilePath), and the settings Unity's player holds: QualitySettings,
// Application (there are no scene files: LoadLevel records the scene asked for) and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp", "PlayerPrefs.txt");

        /// <summary>The file the keys are kept in; setting it reads the keys from there.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(filePath))
                        foreach (string[] parts in File.ReadAllLines(filePath).Select(l => l.Split(' ')).Where(p => p.Length == 3))
                            values[Uri.UnescapeDataString(parts[1])] = Parse(parts[0], Uri.UnescapeDataString(parts[2]));
                }
                return values;
            }
        }

        static object Parse(string type, string text)
        {
            if (type == "i")
                return int.Parse(text);
            return text;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>Writes the keys to the file.</summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllLines(filePath, Values.Select(p => (p.Value is int ? "i" : "s") + " "
                + Uri.EscapeDataString(p.Key) + " "
                + Uri.EscapeDataString(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture))));
        }
    }

    public static class QualitySettings
    {
        static int level = 1;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public static class Application
    {
        static readonly List<string> levels = new List<string>();

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>Index of the scene last asked for, in the order scenes were first
        /// loaded.</summary>
        public static int loadedLevel;

        public static string loadedLevelName;

        public static void LoadLevel(string name)
        {
            if (!levels.Contains(name))
                levels.Add(name);
            loadedLevel = levels.IndexOf(name);
            loadedLevelName = name;
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(index < levels.Count ? levels[index] : index.ToString());
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>Editor gizmo lines: nothing is drawn here.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
