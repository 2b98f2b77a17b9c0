/*
 * Formats large numbers with unit suffixes from the GameUnit table, where each row maps a
 * power-of-ten exponent N to its suffix. The table is copied once into a static dictionary, loaded
 * lazily by the first ToUnit call.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using EasyExcelGenerated;

/// <summary>
/// 数值转换单位
/// </summary>
public class MUnit
{
    /// <summary>
    /// 10的指数
    /// </summary>
    public static void SetGameUnitData()
    {
        List<GameUnit> mList = EasyExcelExtension.EffDataMgr.GetList<GameUnit>();
        Dictionary<int, string> mUnitInfo = new Dictionary<int, string>(mList.Count);
        foreach (GameUnit item in mList)
        {
            // A repeated N throws, since Dictionary.Add rejects duplicate keys.
            mUnitInfo.Add(item.N,item.Unit);
        }
        Munit_Double.Init(mUnitInfo);
    }

    /// <summary>
    /// 将数值转换成单位
    /// </summary>
    public static string ToUnit(double a, int mDecimal)
    {
        return Munit_Double.ToUnit(a, mDecimal);
    }

    private class Munit_Double
    {
        static bool IsInit = false;
        static Dictionary<int, string> mDic_UnitInfo;
        const string mStringDis = "0.00";
        const int mTen = 10;
        static int maxKey = 0;
        static string s;
        public static void Init(Dictionary<int,string> mUnitInfo)
        {
            if (IsInit) return;
            IsInit = true;
            mDic_UnitInfo = new Dictionary<int, string>(mUnitInfo.Count);
            foreach (var item in mUnitInfo)
            {
                mDic_UnitInfo.Add(item.Key, item.Value);
            }
        }

        public static string ToUnit(double a, int mDecimal)
        {
            if (!IsInit) MUnit.SetGameUnitData();
            maxKey = 0;
            // The scan follows dictionary order and stops at the first exponent above a, so it
            // picks the right one only if rows were added in ascending N. With exponents 3 and 6,
            // a = 2500000 keeps 6.
            foreach (var item in mDic_UnitInfo)
            {
                if (a < Math.Pow(mTen, item.Key))
                    break;
                maxKey = item.Key;
            }
            // If no exponent fits, maxKey stays 0 and s is null unless the table has N = 0, and a
            // null concatenates as nothing.
            mDic_UnitInfo.TryGetValue(maxKey, out s);
            // Any nonzero mDecimal gives two decimals, so 2500000 prints as 2.50 plus its suffix.
            if (mDecimal == 0)
                return (a / Math.Pow(mTen, maxKey))+s;
            else
                return (a / Math.Pow(mTen, maxKey)).ToString(mStringDis)+s;
        }
    }
}
