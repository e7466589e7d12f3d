// Stands in for Unity's PlayerPrefs: string values kept in memory and written by Save() to
// PlayerPrefs.json under Application.persistentDataPath (read again when that path changes).
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        public static string GetString(string key, string defaultValue) => Values().TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values()[key] = value;
        public static void Save() => File.WriteAllText(s_File, JsonMapper.ToJson(Values()));

        static Dictionary<string, string> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (s_Values != null && file == s_File) return s_Values;
            s_File = file;
            s_Values = File.Exists(file) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            return s_Values;
        }
    }

    // Stands in for Unity's JsonUtility: handed on to LitJson (public fields and properties).
    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonMapper.ToJson(obj);
    }
}
