/*
 * Keeps a static map of back actions keyed by ascending integers and uses it as a stack. AddDicPop
 * stores under the highest key plus one, RemovePop drops the highest key, and ClickPop invokes the
 * action under the highest key.
 */
using System;
using System.Collections.Generic;

public class UIStackExit
{
    public static Dictionary<int, Action> mDic_pop = new Dictionary<int, Action>();

    public static void AddDicPop(Action maction)
    {
        // Keys 1, 2 and 5 give a new key of 6; an empty map gives 1.
        int _index = 0;
        foreach (var item in mDic_pop)
        {
            if (item.Key > _index)
                _index = item.Key;
        }
        mDic_pop.Add(_index + 1, maction);
    }

    public static void RemovePop()
    {
        int _index = 0;
        foreach (var item in mDic_pop)
        {
            if (item.Key > _index)
                _index = item.Key;
        }
        // On an empty map this removes key 0, which is never added, so nothing changes.
        mDic_pop.Remove(_index);
    }

    /// <summary>
    /// Invokes the newest entry; its Pop removes that entry. An empty map does nothing.
    /// </summary>
    public static void ClickPop()
    {
        int _index = 0;
        foreach (var item in mDic_pop)
        {
            if (item.Key > _index)
                _index = item.Key;
        }

        Action _mAction;
        mDic_pop.TryGetValue(_index, out _mAction);
        if (_mAction != null)
        {
            _mAction();
        }
    }
}
