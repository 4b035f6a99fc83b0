/*
 * Typed readers over a dictionary of parsed JSON values. Each method takes the value's ToString()
 * text and parses it, returning true with the value or false with a default (0, false, null or
 * string.Empty). Numbers go through their ToString form, so a stored 2.0 reads as int 2 while 2.5
 * fails TryParseInt.
 */
using System;
using System.Collections.Generic;

public static class JsonConverter
{
    public static bool TryParseString(Dictionary<string, object> dic, string key, out string result)
    {
        if (dic.IsContainsKeyOrNullValue(key))
        {
            // Any value type is accepted and turned to text; for example, a number 5 becomes "5".
            result = dic[key].ToString();
            return true;
        }
        result = string.Empty;
        return false;
    }

    public static bool TryParseLong(Dictionary<string, object> dic, string key, out long result)
    {
        if (dic.IsContainsKeyOrNullValue(key) && long.TryParse(dic[key].ToString(), out result))
        {
            return true;
        }
        result = 0;
        return false;
    }

    public static bool TryParseNullableLong(Dictionary<string, object> dic, string key, out long? result)
    {
        if (dic.IsContainsKeyOrNullValue(key))
        {
            var s = dic[key].ToString();
            // An empty string counts as a successful null. This lets callers tell an empty value
            // (true, null) from an absent or non-numeric one (false, null).
            if (string.IsNullOrEmpty(s))
            {
                result = null;
                return true;
            }
            long parsedResult;
            if (long.TryParse(s, out parsedResult))
            {
                result = parsedResult;
                return true;
            }
        }
        result = null;
        return false;
    }

    public static bool TryParseInt(Dictionary<string, object> dic, string key, out int result)
    {
        if (dic.IsContainsKeyOrNullValue(key) && int.TryParse(dic[key].ToString(), out result))
        {
            return true;
        }
        result = 0;
        return false;
    }

    public static bool TryParseNullableInt(Dictionary<string, object> dic, string key, out int? result)
    {
        if (dic.IsContainsKeyOrNullValue(key))
        {
            var s = dic[key].ToString();
            // The same empty-string rule as TryParseNullableLong applies here, for int.
            if (string.IsNullOrEmpty(s))
            {
                result = null;
                return true;
            }
            int parsedResult;
            if (int.TryParse(s, out parsedResult))
            {
                result = parsedResult;
                return true;
            }
        }
        result = null;
        return false;
    }

    public static bool TryParseFloat(Dictionary<string, object> dic, string key, out float result)
    {
        // float.TryParse without a format provider follows the current culture's decimal
        // separator.
        if (dic.IsContainsKeyOrNullValue(key) && float.TryParse(dic[key].ToString(), out result))
        {
            return true;
        }
        result = 0;
        return false;
    }

    public static bool TryParseDouble(Dictionary<string, object> dic, string key, out double result)
    {
        if (dic.IsContainsKeyOrNullValue(key) && double.TryParse(dic[key].ToString(), out result))
        {
            return true;
        }
        result = 0;
        return false;
    }

    public static bool TryParseBool(Dictionary<string, object> dic, string key, out bool result)
    {
        int intResult;
        if (dic.IsContainsKeyOrNullValue(key) && int.TryParse(dic[key].ToString(), out intResult))
        {
            // Booleans are stored as integers: "1" gives true, while "0" or "2" give false but
            // still return true. Text such as "true" fails.
            result = (intResult == 1);
            return true;
        }
        result = false;
        return false;
    }

    public static bool TryParseTime(Dictionary<string, object> dic, string key, out DateTime? result)
    {
        DateTime dateTime;
        // DateTime.TryParse uses the current culture, and the result is wrapped in a nullable that
        // is null on failure.
        if (dic.IsContainsKeyOrNullValue(key) && DateTime.TryParse(dic[key].ToString(), out dateTime))
        {
            result = dateTime;
            return true;
        }
        result = null;
        return false;
    }
}
