/*
 * Counts an enum's members by the number of names it declares.
 */
using System;

public static class EnumExtension
{
    public static int GetEnumLength(Type e)
    {
        return Enum.GetNames(e).Length;
    }
}
