/*
 * Reads a string value by key and converts it with CsvUtility.ToT; a missing key logs an error and
 * returns default(T).
 */
using System.Collections.Generic;

public static class DictionaryEx {
    public static T Find<T>(this Dictionary<string, string> dict, string key) {
        if (dict.ContainsKey(key)) {
            return CsvUtility.ToT<T>(dict[key]);
        }

        LogUtil.Error("找不到key:" + key);
        return default(T);
    }
}
