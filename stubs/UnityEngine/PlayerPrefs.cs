// Stand-in for Unity's UnityEngine.PlayerPrefs: typed key/value settings, written to
// PlayerPrefs.json under Application.persistentDataPath (Engine.DataPath) on every change.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps int and string prefs in one JSON-backed store that is loaded on first access. Each
    /// SetInt or SetString rewrites the whole file at once, whereas Unity writes to disk only on
    /// Save or at quit.
    /// </summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath
        {
            get { return Path.Combine(Engine.DataPath, "PlayerPrefs.json"); }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    Load();
                }
                return store;
            }
        }

        internal static void Reload()
        {
            store = null;
        }

        private static void Load()
        {
            store = new Store();
            try
            {
                if (File.Exists(FilePath))
                {
                    store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs file unreadable, starting empty: " + e.Message);
                store = new Store();
            }
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.strings[key] = value ?? "";
            Save();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        private static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }
    }
}
