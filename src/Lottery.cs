/*
 * Picks a key at random, weighted by its value. With {1:10, 2:30} the roll is 0–39: rolls 0–9
 * return 1 and rolls 10–39 return 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//概率 计算
public  class Lottery 
{
    /// <summary>
    /// obj=》index
    /// </summary>
    /// <param name="objDic">index</param>
    /// <returns></returns>
    public static int GetRewardID_Int(Dictionary<int,int> objDic)
    {
        List<WeightInfo> lstWeightInfo = new List<WeightInfo>(objDic.Keys.Count);
        foreach (var item in objDic)
        {
            lstWeightInfo.Add(new WeightInfo() { ID=item.Key, Weighet=item.Value});
        }
        int totalWeight = 0;
        for (int i = 0; i < lstWeightInfo.Count; i++)
        {
            totalWeight += lstWeightInfo[i].Weighet;
        }
        // Integer Random.Range excludes the upper bound, so the roll stays below totalWeight.
        int randoNumber = UnityEngine.Random.Range(0, totalWeight);
        int localNum = 0;
        
        int resultIndex = 0;
        for (int i = 0; i < lstWeightInfo.Count; i++)
        {
            localNum += lstWeightInfo[i].Weighet;
            if (localNum > randoNumber)
            {
                resultIndex = lstWeightInfo[i].ID;
                break;
            }
        }
        // Stays 0 if no key is chosen, for example with an empty dictionary or when every weight
        // is zero.
        return resultIndex;
    }
    private class WeightInfo
    {
        public int Weighet;
        public int ID;
    }
}
