/*
 * A wall-clock timer keyed by tag: Begin stores realtimeSinceStartup, and End logs the elapsed
 * milliseconds and then forgets the tag.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunTimePrefiler
{
    static Dictionary<string, float> mDic_Tag_runtime = new Dictionary<string, float>(100);
    public static void Begin(string tag)
    {
        // A repeated Begin keeps the first start time.
        if (mDic_Tag_runtime.ContainsKey(tag))
        {
            return;
        }
        mDic_Tag_runtime.Add(tag, Time.realtimeSinceStartup);
    }

    public static void End(string tag)
    {
        if (!mDic_Tag_runtime.ContainsKey(tag))
        {
            return;
        }
        var time = mDic_Tag_runtime.TryGet(tag);
        var mtime =( Time.realtimeSinceStartup - time)* 1000;
        // Example: 0.0123 s elapsed logs 12.3ms; anything under 1 ms logs a fixed text.
        IDebug.Log(tag + ":运行时间:" + (mtime < 1 ? "小于1ms" : mtime.ToString("0.0") + "ms"));
        mDic_Tag_runtime.Remove(tag);
    }
}
