/*
 * Extension helpers for Dictionary that read, write and remove entries without throwing on a
 * missing or already present key.
 */
using System.Collections.Generic;

public static class DictionaryExtension
{
    /// <summary>
    /// 字典尝试获取值结果
    /// </summary>
    public static Tvalue TryGet<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key)
    {
        Tvalue value;
        // A missing key leaves value at its default, so TryGet returns, for example, 0 for int or
        // null for a class.
        dict.TryGetValue(key, out value);
        return value;
    }
    public static void AddData<Tkey,Tvalue>(this Dictionary<Tkey, Tvalue> dict,Tkey key,Tvalue value)
    {
        // An existing key is overwritten instead of letting Add throw on a duplicate.
        if (dict.ContainsKey(key))
        {
            dict[key] = value;
        }
        else
        {
            dict.Add(key,value);
        }
    }

    public static void RemoveKey<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue > dic, Tkey key)
    {
        if (dic.ContainsKey(key))
        {
            dic.Remove(key);
        }
    }
}
