// Stand-in for Unity's PlayerPrefs: typed key/value pairs kept in <DataFolder>/PlayerPrefs.json,
// written on every change so that a killed process keeps them.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Values are loaded lazily from the file on first access, and the whole set is rewritten
    /// through a temporary file on each Set, successful DeleteKey and DeleteAll, whereas Unity
    /// keeps changes in memory until Save is called or the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(EngineLoop.DataFolder, "PlayerPrefs.json"); } }

        /// <summary>
        /// Unity's PlayerPrefs has no Reload; clearing the cache makes the next access reread the
        /// file.
        /// </summary>
        internal static void Reload() { s_Values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    try
                    {
                        JsonObject root = JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject;
                        foreach (KeyValuePair<string, JsonNode> kv in root)
                        {
                            JsonObject v = kv.Value as JsonObject;
                            if (v == null) continue;
                            if (v.ContainsKey("int")) s_Values[kv.Key] = (int)v["int"];
                            else if (v.ContainsKey("float")) s_Values[kv.Key] = (float)v["float"];
                            else if (v.ContainsKey("string")) s_Values[kv.Key] = (string)v["string"];
                        }
                    }
                    catch (System.Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                }
                return s_Values;
            }
        }

        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            JsonObject root = new JsonObject();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                JsonObject v = new JsonObject();
                if (kv.Value is int) v["int"] = (int)kv.Value;
                else if (kv.Value is float) v["float"] = (float)kv.Value;
                else v["string"] = (string)kv.Value;
                root[kv.Key] = v;
            }
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            File.Move(tmp, FilePath, true);
        }
    }
}
