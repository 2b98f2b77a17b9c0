/*
 * Extension helpers that copy list contents and convert between List<T> and arrays element by
 * element, keeping the order; both conversions return null for a null source.
 */
using System.Collections.Generic;

public static class ListExtension
{
    /// <summary>
    /// 复制一个List
    /// </summary>
    public static void Copy<T>(this List<T> mlist, List<T> onList)
    {
        if (mlist == null)
        {
            mlist = new List<T>(onList.Count);
        }
        // Clearing first means the target ends up holding only the source elements, in source
        // order.
        mlist.Clear();
        int len = onList.Count;
        for (int i = 0; i < len; i++)
        {
            mlist.Add(onList[i]);
        }
    }
    /// <summary>
    /// 转数组
    /// </summary>
    public static T[] ToArray<T>(this List<T> mlist)
    {
        if (mlist == null)
        {
            return null;
        }
        T[] mt = new T[mlist.Count];
        int len = mlist.Count;
        for (int i = 0; i < len; i++)
        {
            mt[i] = mlist[i];
        }
        return mt;
    }

    public static List<T> ToList<T>(this T[] mt)
    {
        if (mt == null)
        {
            return null;
        }
        // The capacity is set to the array length, so adding the elements never makes the list
        // regrow.
        var _list = new List<T>(mt.Length);
        var _len = mt.Length;
        for (int i = 0; i < _len; i++)
        {
            _list.Add(mt[i]);
        }
        return _list;
    }
}
