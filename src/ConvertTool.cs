using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Converts between separated text, such as "1|0|0", and arrays or lists of values.
/// </summary>
public static class ConvertTool
{
    /// <summary>
    /// Splits the text at the separator and converts each part to T (int, float, bool, string...).
    /// A null or empty text gives null.
    /// </summary>
    public static T[] StringToAnyTypeArray<T>(string str, char separator)
    {
        List<T> list = StringToAnyTypeList<T>(str, separator);
        if (list == null)
        {
            return null;
        }
        return list.ToArray();
    }

    /// <summary>
    /// Joins the values with the separator. A null array gives an empty text.
    /// </summary>
    public static string AnyTypeArrayToString<T>(T[] array, string separator)
    {
        if (array == null)
        {
            return string.Empty;
        }
        return JoinInvariant(array, separator);
    }

    /// <summary>
    /// Splits the text at the separator and converts each part to T. A null or empty text gives
    /// null, which callers test for.
    /// </summary>
    public static List<T> StringToAnyTypeList<T>(string str, char separator)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        string[] parts = str.Split(separator);
        List<T> list = new List<T>(parts.Length);
        for (int i = 0; i < parts.Length; i++)
        {
            // Throws FormatException when a part is not a T.
            list.Add((T)Convert.ChangeType(parts[i], typeof(T), CultureInfo.InvariantCulture));
        }
        return list;
    }

    /// <summary>
    /// Joins the values with the separator. A null list gives an empty text.
    /// </summary>
    public static string AnyTypeListToString<T>(List<T> list, string separator)
    {
        if (list == null)
        {
            return string.Empty;
        }
        return JoinInvariant(list, separator);
    }

    /// <summary>
    /// Joins the values written in the invariant culture, the culture the parsers above read.
    /// </summary>
    private static string JoinInvariant<T>(IEnumerable<T> values, string separator)
    {
        List<string> parts = new List<string>();
        foreach (T value in values)
        {
            parts.Add(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        return string.Join(separator, parts);
    }
}
