// Stand-in for the Unity engine (part 6): Application, Screen, PlayerPrefs (kept in persistentDataPath/PlayerPrefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string s_PersistentDataPath;

        /// <summary>Settable; default: env GAME_DATA_DIR, else &lt;current dir&gt;/save. Created on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = s_PersistentDataPath;
                if (string.IsNullOrEmpty(p))
                    p = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(p);
                return p;
            }
            set { s_PersistentDataPath = value; }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string identifier { get; set; } = "com.sydatia.merge";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying => true;

        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>Values live in memory and are written to persistentDataPath/PlayerPrefs.json on every Set.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_File;

        static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Store == null || s_File != file)
                {
                    s_File = file;
                    s_Store = null;
                    try
                    {
                        if (File.Exists(file))
                            s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file));
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message);
                    }
                    s_Store = s_Store ?? new Store();
                }
                return s_Store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(Data.ints, key, value);
        public static void SetFloat(string key, float value) => Set(Data.floats, key, value);
        public static void SetString(string key, string value) => Set(Data.strings, key, value ?? "");

        static void Set<T>(Dictionary<string, T> map, string key, T value)
        {
            DeleteKeyQuiet(key);
            map[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            Store d = Data;
            return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            DeleteKeyQuiet(key);
            Save();
        }

        static void DeleteKeyQuiet(string key)
        {
            Store d = Data;
            d.ints.Remove(key);
            d.floats.Remove(key);
            d.strings.Remove(key);
        }

        public static void Save() => File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Data));

        /// <summary>Forgets the in-memory values; they are read again from the file on next use.</summary>
        internal static void ClearCache()
        {
            s_Store = null;
            s_File = null;
        }
    }
}
