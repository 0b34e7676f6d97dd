// Stand-in for the Game Data Editor runtime (GameDataEditor): loads the data file, a JSON object of
// items that each name their schema in "_gdeSchema", and fills the generated data classes from it.
// A field that holds another item holds that item's key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace GameDataEditor
{
    public abstract class IGDEData
    {
        public string Key;
    }

    public static class GDEDataManager
    {
        public static Dictionary<string, object> DataDictionary = new Dictionary<string, object>();

        /// <summary>Reads Resources/&lt;dataFile&gt;.json beside the program.</summary>
        public static void Init(string dataFile)
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", dataFile + ".json"));
            DataDictionary = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json)
                .ToDictionary(item => item.Key, item => (object)item.Value);
        }

        public static bool GetAllDataKeysBySchema(string schema, out List<string> keys)
        {
            keys = DataDictionary.Where(item => ((JsonElement)item.Value).GetProperty("_gdeSchema").GetString() == schema)
                .Select(item => item.Key).ToList();
            return keys.Count > 0;
        }
    }

    public static class GDEExtensionMethods
    {
        public static bool TryGetCustom<T>(this Dictionary<string, object> data, string key, out T value) where T : IGDEData
        {
            value = (T)Load(data, typeof(T), key);
            return value != null;
        }

        static IGDEData Load(Dictionary<string, object> data, Type type, string key)
        {
            if (key == null || !data.TryGetValue(key, out object item))
            {
                return null;
            }
            IGDEData result = (IGDEData)Activator.CreateInstance(type);
            result.Key = key;
            foreach (JsonProperty field in ((JsonElement)item).EnumerateObject())
            {
                FieldInfo target = type.GetField(field.Name);
                if (target != null)
                {
                    target.SetValue(result, typeof(IGDEData).IsAssignableFrom(target.FieldType)
                        ? Load(data, target.FieldType, field.Value.GetString())
                        : field.Value.Deserialize(target.FieldType));
                }
            }
            return result;
        }
    }
}
