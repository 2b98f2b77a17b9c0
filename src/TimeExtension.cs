/*
 * DateTime helpers that compare calendar days and format a count of seconds as zero-padded hours,
 * minutes and seconds, using colons or Chinese unit suffixes.
 */
using System;

/// <summary>
/// 时间扩展
/// </summary>
public static class TimeExtension
{
    static readonly string[] Units = { "时", "分", "秒" };

    /// <summary>
    /// 当天零点
    /// </summary>
    public static DateTime GetTimeSpan_day(this DateTime time)
    {
        return time.Date;
    }

    public static bool IsSameDay(this DateTime time1, DateTime time2)
    {
        // Only the Date parts are compared, so two times on the same calendar day match.
        return time1.Date == time2.Date;
    }

    /// <summary>
    /// 秒转成时:分:秒的后count段,首段不取模,例如3725秒:3段"01:02:05",2段"62:05"
    /// </summary>
    public static string Second_TransFrom_Math(this int seconds, int count)
    {
        return Second_TransFrom_Math(seconds, false, count);
    }

    /// <summary>
    /// isUnit为true时用中文单位,例如"01时02分05秒"
    /// </summary>
    public static string Second_TransFrom_Math(this int seconds, bool isUnit, int count)
    {
        seconds = Math.Max(seconds, 0);
        // Negative seconds become 0, and a count outside 1..3 is clamped into that range.
        count = Math.Clamp(count, 1, 3);
        int[] values = { seconds / 3600, seconds % 3600 / 60, seconds % 60 };
        // Dropped leading fields fold into the next one. 3725 s gives {1, 2, 5}; count 2 makes the
        // minutes 2+60 = 62, and count 1 makes the seconds 5+62*60 = 3725.
        if (count < 3) values[1] += values[0] * 60;
        if (count < 2) values[2] += values[1] * 60;
        string str = "";
        for (int i = 3 - count; i < 3; i++)
        {
            // "00" pads to at least two digits but keeps longer values whole, such as 62; the
            // unit, or the colon, is chosen by field index.
            str += values[i].ToString("00") + (isUnit ? Units[i] : (i < 2 ? ":" : ""));
        }
        return str;
    }
}
