/*
 * Holds one player's online-time progress for a day: seconds played and a NoAchieve, Achieved or
 * HadGetReward state per milestone, saved with SaveGame under one key. Loading keeps same-day data
 * and otherwise starts over at zero with every milestone NoAchieve. UpdateRunTime advances time,
 * promotes passed milestones and saves; callers then move milestones to HadGetReward through
 * UpdateIndexGetState and SaveData.
 */
using BayatGames.SaveGamePro;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On line针对每个用户的在线数据
/// </summary>
public class OnLine_M
{
    private List<int> OnLineTimeNode;

    /// <summary>
    /// 实际数据
    /// </summary>
    OnLineData mData;
    const string mDataLocalKey = "OnLine_M_Localkey";

    /// <summary>
    /// 记录哪几个是已经达到的
    /// </summary>
    public Dictionary<int, GetState> mDic_GetState { get; private set; }

    float mMaxTimeNode;

    public float NowSchdule
    {
        get
        {
            // Not clamped: 180 s of 1200 gives 0.15, and play past the last milestone yields more
            // than 1.
            return mData.HadRunTime / mMaxTimeNode;
        }
    }
    public int HadRunTime { get { return mData.HadRunTime; } }
    public OnLine_M(int[] mTimeInfo)
    {
        OnLineTimeNode = new List<int>(mTimeInfo.Length);
        foreach (var item in mTimeInfo)
        {
            OnLineTimeNode.Add(item);
        }
        OnLineTimeNode.Sort();
        // The largest milestone after sorting, 1200 for OnLineControl's nodes.
        mMaxTimeNode = OnLineTimeNode[OnLineTimeNode.Count - 1];


        mDic_GetState = new Dictionary<int, GetState>(4);
        foreach (var item in OnLineTimeNode)
        {
            mDic_GetState.Add(item, GetState.NoAchieve);
        }

        mData = SaveGame.Load<OnLineData>(mDataLocalKey);
        if (mData == null)
        {
            // The new data holds the same dictionary object as mDic_GetState, so later writes
            // through either reach both.
            mData = new OnLineData(GameTime.GameClock.NowTime.GetTimeSpan_day(), mDic_GetState, 0);
        }
        else
        {
            // A stored day other than today discards the saved progress.
            if (GameTime.GameClock.NowTime.Date != mData.ResetTime)
            {
                mData = new OnLineData(GameTime.GameClock.NowTime.GetTimeSpan_day(), mDic_GetState, 0);
            }
            else
            {
                mDic_GetState.Clear();
                // Adopts the saved states, dropping the fresh NoAchieve map, so both references
                // again point to one dictionary.
                mDic_GetState = mData.Dic_GetState;
            }
        }
    }

    public enum GetState
    {
        NoAchieve,
        Achieved,
        HadGetReward,
    }


    Dictionary<int, GetState> mEampDic = new Dictionary<int, GetState>(10);
    public void UpdateRunTime(int addTime, out bool isHaveAchiveed)
    {
        mData.HadRunTime += addTime;
        // Iterates a copy because UpdateIndexGetState writes into mDic_GetState, and changing a
        // dictionary while enumerating it can throw.
        mEampDic.Clear();
        foreach (var item in mDic_GetState)
        {
            mEampDic.Add(item.Key, item.Value);
        }
        isHaveAchiveed = false;
        foreach (var item in mEampDic)
        {
            // Strict comparison: the 60 s milestone becomes Achieved on the tick where run time
            // reaches 61.
            if (item.Key < mData.HadRunTime && item.Value == GetState.NoAchieve)
            {
                UpdateIndexGetState(item.Key, GetState.Achieved);
            }
        }

        // Reports true for any Achieved milestone, including ones promoted on earlier ticks and
        // not yet collected.
        foreach (var item in mDic_GetState)
        {
            if (item.Value == GetState.Achieved)
            {
                isHaveAchiveed = true;
            }
        }
        SaveData();       
    }

    /// <summary>
    /// 有玩家获得
    /// </summary>
    /// <param name="mTime"></param>
    public void UpdateIndexGetState(int mTime, GetState mState)
    {
        // Times that are not milestones are ignored.
        if (mDic_GetState.ContainsKey(mTime))
        {
            mDic_GetState[mTime] = mState;
            mData.Dic_GetState[mTime] = mState;
        }
    }

    public void SaveData()
    {
        SaveGame.Save<OnLineData>(mDataLocalKey, mData);
    }

    [Serializable]
    public class OnLineData
    {
       public DateTime ResetTime;
        public int HadRunTime;
        public Dictionary<int, GetState> Dic_GetState;
        public OnLineData(DateTime defaultActiveTime, Dictionary<int,GetState> mDic_GetState, int mHadRunTime = 0)
        {
            ResetTime = defaultActiveTime;
            Dic_GetState = mDic_GetState;
            HadRunTime = mHadRunTime;
        }

    }
}
