/*
 * Builds random names and numeric IDs for scrolling broadcasts. Characters come from two fixed
 * pools and are picked with Unity's Random, and part of the result is masked with asterisks when
 * hiding is on.
 */
using UnityEngine;

/// <summary>
/// 随机名字/ID,用于滚动播报
/// </summary>
public static class RandomName
{
    static readonly string Surnames = "赵钱孙李周吴郑王冯陈褚卫蒋沈韩杨朱秦许何吕张孔曹严华金魏陶姜";
    static readonly string Names = "伟芳娜敏静丽强磊军洋勇艳杰娟涛明超秀霞平刚桂英华玉兰萍红鹏飞";

    /// <summary>
    /// 三字名,isHide为true时中间一字为*,例如"张*明"
    /// </summary>
    public static string GetName_3(bool isHide)
    {
        // Unity's integer Random.Range excludes its maximum, so every index drawn here is inside
        // the string.
        char first = Surnames[Random.Range(0, Surnames.Length)];
        string middle = isHide ? "*" : Names[Random.Range(0, Names.Length)].ToString();
        return first + middle + Names[Random.Range(0, Names.Length)];
    }

    /// <summary>
    /// digits位数字ID,isHide为true时中间hideCount位为*,例如(8,true,4):"12****78"
    /// </summary>
    public static string GetRandomID(int digits, bool isHide, int hideCount)
    {
        string id = Random_ID.GetRandomID(digits);
        // When hiding is off, or the generator gave null, the raw ID is returned unmasked.
        if (!isHide || id == null) return id;
        hideCount = Mathf.Clamp(hideCount, 0, digits);
        // Centers the mask. For (8, true, 4), start is (8-4)/2 = 2, so two digits are kept, four
        // asterisks follow, then the remaining digits.
        int start = (digits - hideCount) / 2;
        return id.Substring(0, start) + new string('*', hideCount) + id.Substring(start + hideCount);
    }
}
