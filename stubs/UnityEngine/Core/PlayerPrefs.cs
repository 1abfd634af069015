// Stand-in for Unity's PlayerPrefs: typed values kept in a JSON file named by GAME_PREFS_FILE (default playerprefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;

        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
                return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
            }
        }

        private static Store Data
        {
            get
            {
                if (s_Store == null)
                {
                    s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), s_Options) : new Store();
                }
                return s_Store;
            }
        }

        internal static void Reload() { s_Store = null; }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, s_Options));
        }

        private static void Set<T>(Dictionary<string, T> map, string key, T value)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
            map[key] = value;
            // Writes the file on every set, unlike Unity, which keeps changes in memory until Save
            // or application quit.
            Save();
        }

        public static void SetInt(string key, int value) { Set(Data.ints, key, value); }

        public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }

        public static void SetString(string key, string value) { Set(Data.strings, key, value); }

        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }

        public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }

        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

    }
}
