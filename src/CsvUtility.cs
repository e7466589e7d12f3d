using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Turns config cells into values. An empty cell gives 0, "" or an empty list, as the Excel path
/// of the dialogue table does; numbers are read with '.' as the decimal point whatever the
/// machine's culture. Text that is no number throws.
/// </summary>
public static class CsvUtility
{
    /// <summary>
    /// Items of a list cell are separated by ASCII commas, e.g. "1,2,3"; the items themselves keep
    /// their own separators ('-', '，', '。').
    /// </summary>
    public const char ListSeparator = ',';

    public static int ToInt(string value)
    {
        return ToT<int>(value);
    }

    public static float ToFloat(string value)
    {
        return ToT<float>(value);
    }

    public static string ToString(string value)
    {
        return value ?? "";
    }

    /// <summary>
    /// Empty items (as in "1,,2" or a trailing comma) are left out.
    /// </summary>
    public static List<T> ToList<T>(string value)
    {
        var list = new List<T>();
        if (string.IsNullOrWhiteSpace(value))
            return list;
        foreach (var item in value.Split(ListSeparator))
        {
            if (item.Trim().Length > 0)
                list.Add(ToT<T>(item.Trim()));
        }
        return list;
    }

    public static T ToT<T>(string value)
    {
        if (typeof(T) == typeof(string))
            return (T)(object)ToString(value);
        if (string.IsNullOrWhiteSpace(value))
            return default(T);
        return (T)Convert.ChangeType(value.Trim(), typeof(T), CultureInfo.InvariantCulture);
    }
}
