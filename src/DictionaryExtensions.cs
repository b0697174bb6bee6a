using System;
using System.Collections.Generic;
using System.Globalization;

public static class DictionaryExtensions
{
    /// <summary>
    /// Reads a value as T. A number is given as any number type (the header parses "1" as an int
    /// and "1.5" as a float), so an int is read as a float and back.
    /// </summary>
    public static bool TryGetValueAs<T>(this IDictionary<string, object> dictionary, string key, out T value)
    {
        object raw;
        if (dictionary.TryGetValue(key, out raw))
        {
            if (raw is T)
            {
                value = (T)raw;
                return true;
            }
            if (IsNumber(raw) && IsNumber(default(T)))
            {
                value = (T)Convert.ChangeType(raw, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
        }
        value = default(T);
        return false;
    }

    private static bool IsNumber(object value)
    {
        return value is int || value is float;
    }
}
