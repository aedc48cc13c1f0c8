// Stand-in for the Ixberex framework (in-house): RemoteConfig, read from <persistentDataPath>/RemoteConfig.json instead of the network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Ixberex
{
    // A JSON object of key -> string or number; an absent file or key gives the caller's default.
    public static class RemoteConfig
    {
        private static Dictionary<string, string> s_Values;

        static RemoteConfig()
        {
            EngineHost.ResetHooks += () => s_Values = null;
        }

        public static string GetString(string key, string defaultValue)
        {
            if (s_Values == null)
            {
                s_Values = Load();
            }
            string value;
            return s_Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            string text = GetString(key, null);
            return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        // "1" and "true" are on.
        public static bool GetBool(string key, bool defaultValue)
        {
            string text = GetString(key, null);
            if (text == null)
            {
                return defaultValue;
            }
            return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
        }

        private static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            string path = Path.Combine(Application.persistentDataPath, "RemoteConfig.json");
            if (!File.Exists(path))
            {
                return values;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty property in doc.RootElement.EnumerateObject())
                {
                    JsonElement value = property.Value;
                    values[property.Name] = value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
                }
            }
            return values;
        }
    }
}
