/*
 * Number parsing that returns 0 instead of throwing, offered in a namespaced class and in a global
 * wrapper that exposes the same calls as string extensions. Float and double parsing tries the
 * invariant culture first and retries with the current culture only on failure. So "1.5" reads as
 * 1.5 everywhere, while "1,5" can still parse where the comma is the decimal separator.
 */
using System;
using System.Globalization;

namespace Tool.Extension
{
    /// <summary>
    /// 转换失败返回0;小数先按"."解析,再按本机格式解析
    /// </summary>
    public static class TryParseExtension
    {
        public static int TryParseInt(string s)
        {
            int value;
            // TryParse writes 0 on any failure, including null or overflow, so 0 is what gets
            // returned.
            int.TryParse(s, out value);
            return value;
        }

        public static float TryParseFloat(string s)
        {
            float value;
            // If both attempts fail, the second TryParse leaves value at 0.
            if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) float.TryParse(s, out value);
            return value;
        }

        public static double TryParseDouble(string s)
        {
            double value;
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) double.TryParse(s, out value);
            return value;
        }

        public static float IntToFloat(int value)
        {
            return value;
        }
    }
}

/// <summary>
/// 全局入口:不写using Tool.Extension也可调用(含扩展方法写法)
/// </summary>
public static class TryParseExtension
{
    public static int TryParseInt(this string s) { return Tool.Extension.TryParseExtension.TryParseInt(s); }

    public static float TryParseFloat(this string s) { return Tool.Extension.TryParseExtension.TryParseFloat(s); }

    public static double TryParseDouble(this string s) { return Tool.Extension.TryParseExtension.TryParseDouble(s); }

    /// <summary>
    /// Implicit int-to-float conversion; integers above 2^24 may not be represented exactly.
    /// </summary>
    public static float IntToFloat(int value) { return value; }

    /// <summary>
    /// 保留digits位小数(四舍五入)
    /// </summary>
    public static float GetFloat(this float value, int digits)
    {
        // Rounds through double with away-from-zero midpoints, so GetFloat(1.5f, 0) gives 2 and
        // GetFloat(-1.5f, 0) gives -2.
        return (float)Math.Round(value, digits, MidpointRounding.AwayFromZero);
    }
}
