/*
 * Formats a float with metric suffixes K through Y for powers of a thousand, building the map from
 * index to suffix lazily on first use.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单位变换方法
/// </summary>
public static class UnitExtension
{
    static string[] Units = new string[8] { "K", "M", "G", "T", "P", "E", "Z", "Y" };
    private static Dictionary<int, string> mDic_Units;
    private static Dictionary<int, string> mGetDic_Units
    {
        get
        {
            if (mDic_Units == null)
            {
                mDic_Units = new Dictionary<int, string>();
                SetDic();
            }
            return mDic_Units;
        }
    }

    private static void SetDic()
    {
        for (int i = 0; i < Units.Length; i++)
        {
            // Keys run from 1 to 8, so key i stands for 10 to the power 3i.
            mDic_Units.Add(i + 1, Units[i]);
        }
    }



    /// <summary>
    /// 单位值转换
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string Trans(float value)
    {
        string NumStr = null;
        // Scans from the largest power down and takes the first one that value strictly exceeds:
        // 1500 becomes 1.5 with K, while 1000 itself gets no suffix and prints as 1000.
        for (int i = 8; i > 0; i--)
        {
            if (value > GetPowsValue(3 * i))
            {
                value = value / GetPowsValue(3 * i);
                NumStr = mGetDic_Units[i];
                break;
            }
        }

        string NumStr_1 = null;
        // A second pass handles what is still large after dividing, which only happens above
        // 10^24: 5e30 becomes 5e6 with Y, then 5 with M. For values between 3 and 1000 this pass
        // finds no power and adds nothing.
        if(value > 3)
        {
            for (int j = 8; j > 0; j--)
            {
                if (value > GetPowsValue(3 * j))
                {
                    value = value / GetPowsValue(3 * j);
                    NumStr_1 = mGetDic_Units[j];
                    break;
                }
            }
        }

        // The second suffix comes first in the text, so 5e30 prints as 5MY, and value uses the
        // float's default string form.
        return value + NumStr_1 + NumStr;
    }

    private static float GetPowsValue(int pows)
    {
        return Mathf.Pow(10, pows);
    }
}
