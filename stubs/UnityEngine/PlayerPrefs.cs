// Stand-in for UnityEngine.PlayerPrefs: kept in a JSON file under Application.persistentDataPath, written on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Holds every key in one in-memory store, loaded from the file on first use. A key lives as an
    /// int or as a string, never both, and nothing reaches disk until Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_store;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Store Prefs
        {
            get
            {
                if (s_store == null)
                {
                    s_store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return s_store;
            }
        }

        public static int GetInt(string p_key, int p_default = 0) { return Prefs.Ints.TryGetValue(p_key, out int v) ? v : p_default; }
        public static string GetString(string p_key, string p_default = "") { return Prefs.Strings.TryGetValue(p_key, out string v) ? v : p_default; }

        public static void SetInt(string p_key, int p_value) { Prefs.Strings.Remove(p_key); Prefs.Ints[p_key] = p_value; }
        public static void SetString(string p_key, string p_value) { Prefs.Ints.Remove(p_key); Prefs.Strings[p_key] = p_value; }

        public static bool HasKey(string p_key)
        {
            return Prefs.Ints.ContainsKey(p_key) || Prefs.Strings.ContainsKey(p_key);
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        internal static void Reset()
        {
            s_store = null;
        }
    }
}
