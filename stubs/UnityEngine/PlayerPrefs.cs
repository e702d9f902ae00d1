// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): key/value settings kept in
// PlayerPrefs.json under Application.persistentDataPath, written on every change; re-read when the
// path changes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.json";

        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_LoadedFrom != path)
                {
                    s_Values = Load(path);
                    s_LoadedFrom = path;
                }
                return s_Values;
            }
        }

        private static Dictionary<string, object> Load(string path)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                JObject root = JObject.Parse(File.ReadAllText(path));
                foreach (KeyValuePair<string, JToken> pair in root)
                {
                    switch (pair.Value.Type)
                    {
                        case JTokenType.Integer:
                            values[pair.Key] = pair.Value.Value<int>();
                            break;
                        case JTokenType.Float:
                            values[pair.Key] = pair.Value.Value<float>();
                            break;
                        case JTokenType.String:
                            values[pair.Key] = pair.Value.Value<string>();
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
            return values;
        }

        internal static void ClearCache()
        {
            s_Values = null;
            s_LoadedFrom = null;
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            try
            {
                JObject root = new JObject();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    root[pair.Key] = JToken.FromObject(pair.Value);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(s_LoadedFrom));
                File.WriteAllText(s_LoadedFrom, root.ToString(Formatting.Indented));
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: cannot write " + s_LoadedFrom + ": " + e.Message);
            }
        }

        private static void Set(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            Values[key] = value;
            // Each change is written to the file at once here, unlike Unity, which keeps changes
            // in memory until Save is called or the application quits.
            Save();
        }

        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void SetInt(string key, int value) => Set(key, value);

        public static int GetInt(string key, int defaultValue)
        {
            return key != null && Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue)
        {
            return key != null && Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
    }
}
