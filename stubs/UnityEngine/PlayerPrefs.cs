// Stand-in for Unity's PlayerPrefs: typed int/float/string per key, written through to <persistentDataPath>/prefs.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>(); // int, float or string
        static string loadedFrom;

        /// <summary>
        /// Values are kept in this JSON file rather than in Unity's per-platform store, such as the
        /// registry on Windows.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        internal static void Invalidate() { loadedFrom = null; values.Clear(); }

        static void Ensure()
        {
            string path = FilePath;
            if (loadedFrom == path) return;
            loadedFrom = path;
            values.Clear();
            if (!File.Exists(path)) return;
            try
            {
                var root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
                if (root == null) return;
                foreach (var kv in root)
                {
                    if (!(kv.Value is JsonObject e)) continue;
                    string type = (string)e["type"];
                    var v = e["value"];
                    if (type == "int") values[kv.Key] = (int)v;
                    else if (type == "float") values[kv.Key] = (float)(double)v;
                    else values[kv.Key] = (string)v ?? "";
                }
            }
            catch (Exception ex) { Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + ex.Message); }
        }

        static void Write()
        {
            var root = new JsonObject();
            foreach (var kv in values)
            {
                var e = new JsonObject();
                switch (kv.Value)
                {
                    case int i: e["type"] = "int"; e["value"] = i; break;
                    case float f: e["type"] = "float"; e["value"] = (double)f; break;
                    default: e["type"] = "string"; e["value"] = (string)kv.Value; break;
                }
                root[kv.Key] = e;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// Each Set, DeleteKey and DeleteAll writes the file at once, whereas Unity writes to disk
        /// only on Save or when the application quits.
        /// </summary>
        static void Set(string key, object v) { Ensure(); values[key] = v; Write(); }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { Ensure(); return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) { Ensure(); return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { Ensure(); return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) { Ensure(); return values.ContainsKey(key); }
        public static void DeleteKey(string key) { Ensure(); if (values.Remove(key)) Write(); }
        public static void DeleteAll() { Ensure(); values.Clear(); Write(); }
        public static void Save() { Ensure(); Write(); }
        public static IEnumerable<KeyValuePair<string, object>> Dump() { Ensure(); return values; } // host side: the `prefs` command
    }
}
