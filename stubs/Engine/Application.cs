// Stand-in for the Unity engine: Application, Screen, PlayerPrefs (kept in persistentDataPath/PlayerPrefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Device queries return fixed values, and OpenURL only prints the link to the console, where
    /// Unity reports the running device and opens the link in the system browser.
    /// </summary>
    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string s_PersistentDataPath;

        // Settable; default: env GAME_DATA_DIR, else <current dir>/save. Created on demand.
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

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string identifier => "com.sydatia.merge";
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    // Values live in memory and are written to persistentDataPath/PlayerPrefs.json on every Set.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_File;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                string file = FilePath;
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
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value ?? "";
            Save();
        }

        /// <summary>
        /// Rewrites the whole file, and SetInt and SetString call this each time, while Unity's
        /// setters change memory only and the disk write waits for Save or quit.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));

        // Forgets the in-memory values; they are read again from the file on next use.
        internal static void ClearCache() => s_Store = null;
    }
}
