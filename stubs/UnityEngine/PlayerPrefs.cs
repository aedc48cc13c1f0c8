// Stand-in for UnityEngine (Unity engine): PlayerPrefs kept in <persistentDataPath>/PlayerPrefs.json, each value with its type.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Ints and strings are kept apart: GetInt on a key holding a string gives the default.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    Load();
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        // {"ints": {..}, "strings": {..}}
        public static void Save()
        {
            using (FileStream stream = File.Create(FilePath))
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                writer.WriteStartObject();
                foreach (string section in new[] { "ints", "strings" })
                {
                    writer.WriteStartObject(section);
                    foreach (KeyValuePair<string, object> pair in Values)
                    {
                        if (pair.Value is int i && section == "ints")
                        {
                            writer.WriteNumber(pair.Key, i);
                        }
                        else if (pair.Value is string s && section == "strings")
                        {
                            writer.WriteString(pair.Key, s);
                        }
                    }
                    writer.WriteEndObject();
                }
                writer.WriteEndObject();
            }
        }

        internal static void Load()
        {
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
            {
                foreach (JsonProperty section in doc.RootElement.EnumerateObject())
                {
                    foreach (JsonProperty pair in section.Value.EnumerateObject())
                    {
                        s_Values[pair.Name] = section.Name == "ints" ? pair.Value.GetInt32() : (object)pair.Value.GetString();
                    }
                }
            }
        }

        internal static void Reset()
        {
            s_Values = null;
        }
    }
}
