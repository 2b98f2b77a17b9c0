/*
 * Keeps the set of build levels whose preview has already been shown, saved under one key. It also
 * holds the levels that carry a build reward, copied from GameShareRedData.RewardLevel when the
 * singleton is made.
 */
using System.Collections.Generic;
using UnityEngine;
using BayatGames.SaveGamePro;

/// <summary>
/// 预览完展示了
/// </summary>
public class BuildPreviewDataMgr : Singlton<BuildPreviewDataMgr>
{
    const string key = "BuildPreviewData_Localkey";
    public Dictionary<int,bool> mDic_Preview_Show;
    List<int> NeedShowLevel;
    public BuildPreviewDataMgr()
    {
        // If nothing loads, an empty dictionary is used instead.
        mDic_Preview_Show = SaveGame.Load<Dictionary<int, bool>>(key);
        if (mDic_Preview_Show == null)
        {
            mDic_Preview_Show = new Dictionary<int, bool>();
        }
        NeedShowLevel = new List<int>(GameShareRedData.RewardLevel.Length);
        foreach (var item in GameShareRedData.RewardLevel)
        {
            NeedShowLevel.Add(item);
        }
    }
    /// <summary>
    /// 建造完这个级别时候是否显示奖励
    /// </summary>
    public bool IsShowBuildReward(int leve)
    {
        return NeedShowLevel.Contains(leve);
    }


    public bool IsNeedShow(int level)
    {
        // Returns false only when the level is stored as true; a missing level counts as still
        // needing a preview.
        if (mDic_Preview_Show.ContainsKey(level) && mDic_Preview_Show[level]==true)
        {
            return false;
        }
        return true;
    }

    public void SetShowInfo(int level)
    {
        if (mDic_Preview_Show.ContainsKey(level) )
        {
            mDic_Preview_Show[level] = true;
        }
        else
        {
            mDic_Preview_Show.Add(level,true);
        }
        // The whole dictionary is saved on every call, so the mark lasts across sessions.
        SaveGame.Save<Dictionary<int, bool>>(key, mDic_Preview_Show);
    }
}
