// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): kept in a JSON file at $GAME_PREFS,
// else <LocalApplicationData>/mint-game/prefs.json; read on first use (a missing or empty file: no saved prefs),
// written on Save and at process exit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Nothing here checks the calling thread, unlike Unity, whose PlayerPrefs calls throw when
    /// made off the main thread; here the exit handler's Save runs on whatever thread raises
    /// ProcessExit.
    /// </summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string storePath;
        static bool dirty;

        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();
        }

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    storePath = Environment.GetEnvironmentVariable("GAME_PREFS");
                    if (string.IsNullOrEmpty(storePath))
                    {
                        storePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "mint-game", "prefs.json");
                    }
                    string json = File.Exists(storePath) ? File.ReadAllText(storePath) : "";
                    store = json.Trim().Length > 0 ? JsonSerializer.Deserialize<Store>(json) : new Store();
                    dirty = false;
                }
                return store;
            }
        }

        static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
        {
            T value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        static void Set<T>(Dictionary<string, T> values, string key, T value)
        {
            DeleteKey(key);
            values[key] = value;
            dirty = true;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(Data.ints, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(Data.floats, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(Data.strings, key, defaultValue); }
        public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
        public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }
        public static void SetString(string key, string value) { Set(Data.strings, key, value); }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Data.ints.Remove(key) | Data.floats.Remove(key) | Data.strings.Remove(key))
            {
                dirty = true;
            }
        }

        public static void DeleteAll()
        {
            Data.ints.Clear();
            store.floats.Clear();
            store.strings.Clear();
            dirty = true;
        }

        public static void Save()
        {
            if (store == null || !dirty)
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(storePath)));
            File.WriteAllText(storePath, JsonSerializer.Serialize(store));
            dirty = false;
        }

        // Host side: drop what is held, so the next call reads the file GAME_PREFS names now.
        public static void Reload()
        {
            store = null;
            dirty = false;
        }
    }
}
