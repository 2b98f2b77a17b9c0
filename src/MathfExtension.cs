/// <summary>
/// Compares numeric strings by their TryParseExtension.TryParseInt values and returns the original
/// string, with ties going to s2. Value_F1 rounds a double to one decimal by formatting it and
/// parsing it back.
/// </summary>
public static class MathfExtension
{
    /// <summary>
    /// 取Max值
    /// </summary>
    public static string Max(this string s1, string s2)
    {
        if (TryParseExtension.TryParseInt(s1) <= TryParseExtension.TryParseInt(s2)) return s2;
        else return s1;
    }
    /// <summary>
    ///  取Min值
    /// </summary>
    public static string Min(this string s1, string s2)
    {
        if (TryParseExtension.TryParseInt(s1) >= TryParseExtension.TryParseInt(s2)) return s2;
        return s1;
    }
    public static double Value_F1(this double value)
    {
        return TryParseExtension.TryParseDouble(string.Format("{0:F1}", value));
    }
}
