/*
 * Turns the current balance into a random reward, using ranges from two data tables loaded in the
 * constructor. Each table row becomes an array key holding its balance range and an array value
 * holding its reward range. Arrays compare by reference, so the maps are only ever enumerated.
 */
using System.Collections.Generic;
using UnityEngine;
using EasyExcelGenerated;
using static EasyExcelExtension;
using System;

public class RedValueTabelData
{

    private Dictionary<float[], float[]> mDic_rmb_Section;
    private Dictionary<int[], int[]> mDic_GameRedCoin_Section;

    public float GetRedRmb(float nowRmb)
    {
        float redRmb = 0;
        foreach (var item in mDic_rmb_Section)
        {
            // The first entry whose half-open range holds the balance wins; with no match the
            // reward is 0.
            if (item.Key[0] <= nowRmb && nowRmb < item.Key[1])
            {
                // The float overload includes both ends of Min to Max.
                redRmb = UnityEngine.Random.Range(item.Value[0], item.Value[1]);
                break;
            }
        }
        return redRmb;
    }

    public float GetGameRedCoin(int nowRedCoin)
    {
        int redCoin = 0;
        foreach (var item in mDic_GameRedCoin_Section)
        {
            if (item.Key[0] <= nowRedCoin && nowRedCoin < item.Key[1])
            {
                // The integer overload excludes Max: a row with Min 5 and Max 10 gives 5 to 9.
                redCoin = UnityEngine.Random.Range(item.Value[0], item.Value[1]);
                break;
            }
        }
        return redCoin;
    }

    public RedValueTabelData()
    {
        InitGameRmb();
        InitGameRedCoin();
    }

    void InitGameRmb()
    {
        List<RedValue_Rmb> mList = EffDataMgr.GetList<RedValue_Rmb>();
        mDic_rmb_Section = new Dictionary<float[], float[]>(mList.Count);
        foreach (var item in mList)
        {
            float[] now = new float[2] { item.NowMin, item.NowMax };
            float[] mKeepArea = new float[2] { item.Min, item.Max };
            mDic_rmb_Section.Add(now, mKeepArea);
        }
    }

    void InitGameRedCoin()
    {
        List<RedValue_GameCoin> mList = EffDataMgr.GetList<RedValue_GameCoin>();
        mDic_GameRedCoin_Section = new Dictionary<int[], int[]>(mList.Count);
        foreach (var item in mList)
        {
            int[] now = new int[2] { item.NowMin, item.NowMax };
            int[] mKeepArea = new int[2] { item.Min, item.Max };
            mDic_GameRedCoin_Section.Add(now, mKeepArea);
        }
    }


}
