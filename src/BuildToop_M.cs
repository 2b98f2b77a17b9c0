/*
 * Keeps a per-BuildType integer tally in a dictionary that is loaded from and saved to SaveGame
 * under the key given to the constructor. AddDebris adds to a type's tally, creating the entry on
 * first use, and writes the whole dictionary back each time.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;
using BayatGames.SaveGamePro;

public class BuildToop_M
{

    public enum BuildType
    {
        One, Two, Three, Four
    }

    static int mBuildTypeLength;
    static int BuildTypeLength
    {
        get
        {
            // Zero marks the count as not yet computed; with four enum members it becomes 4 on
            // first read.
            if (mBuildTypeLength == 0)
            {
                mBuildTypeLength = Enum.GetNames(typeof(BuildType)).Length;
            }
            return mBuildTypeLength;
        }
    }

    string mLocalDataKey;

    Dictionary<BuildType, int> mDic_BuldInfo;

    IDisposable mBackgroundBuildObser;

    public BuildToop_M(string mlocalKey)
    {
        mLocalDataKey = mlocalKey;
        LoadData();
    }

    void LoadData()
    {
        mDic_BuldInfo = SaveGame.Load<Dictionary<BuildType, int>>(mLocalDataKey);
        if (mDic_BuldInfo == null)
        {
            mDic_BuldInfo = new Dictionary<BuildType, int>(BuildTypeLength);
        }
    }

    public void SaveData()
    {
        SaveGame.Save<Dictionary<BuildType, int>>(mLocalDataKey, mDic_BuldInfo);
    }

    public void ActiveBackgroundBuild(float onceTime,int onceAddDebris)
    {
        // Any earlier interval subscription is disposed first, so only the newest one stays alive.
        mBackgroundBuildObser?.Dispose();
        mBackgroundBuildObser = Observable.Interval(TimeSpan.FromSeconds(onceTime)).Subscribe(a => { });
    }

    public void BanBackgroundBuild()
    {
    }

    public void AddDebris(BuildType mType, int addvalue)
    {
        if (mDic_BuldInfo.ContainsKey(mType))
        {
            int mValue = mDic_BuldInfo[mType];
            mValue = mValue + addvalue;
            mDic_BuldInfo[mType] = mValue;
        }
        else
        {
            mDic_BuldInfo.Add(mType, addvalue);
        }
        SaveData();
    }
}
