// Stand-in for Unity's PlayerPrefs (UnityEngine): int and string preferences kept in playerprefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        // Values are int or string; null until first use.
        private static Dictionary<string, object> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        private static Dictionary<string, object> Values => values ??= Load();

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>Writes every key to playerprefs.json as one flat JSON object.</summary>
        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string json = JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true });
            File.WriteAllText(path, json);
        }

        /// <summary>Host-facing, not Unity API: drops the in-memory copy so the next access reads the file again.</summary>
        public static void Reload()
        {
            values = null;
        }

        private static Dictionary<string, object> Load()
        {
            Dictionary<string, object> loaded = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return loaded;
            }
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
            foreach (JsonProperty property in doc.RootElement.EnumerateObject())
            {
                JsonElement v = property.Value;
                loaded[property.Name] = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetInt32();
            }
            return loaded;
        }
    }
}
