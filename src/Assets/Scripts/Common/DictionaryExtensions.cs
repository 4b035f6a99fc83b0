using System.Collections.Generic;

public static class DictionaryExtensions
{
    /// <summary>
    /// Dictionaryに値が入っているかをチェックする
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <param name="dic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool IsContainsKeyOrNullValue<T1, T2>(this Dictionary<T1, T2> dic, T1 key)
    {
        // A key that maps to null counts the same as a missing key, so this returns false.
        if (dic.ContainsKey(key) && dic[key] != null)
        {
            return true;
        }
        return false;
    }
}
