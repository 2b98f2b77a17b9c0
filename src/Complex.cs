/*
 * Holds the persistent building state as one object under a fixed SaveGame key: per-building
 * progress, the buildings that can be worked on, and per-level brick-total overrides. Complex
 * loads in its constructor, so the data is ready once an instance exists; changes persist only
 * when SaveData is called.
 */
using System;
using System.Collections.Generic;

using BayatGames.SaveGamePro;

using UniRx;
using UnityEngine;

#region 数据
public class ComplexData
{
    /// <summary>
    /// Four flags, all true when the data is first created.
    /// </summary>
    public bool[] mList_TurnCanGetDebris = new bool[4]{true, true, true, true};
    public Dictionary<int, bool> mDic_BuildingIsComplete;
    public Dictionary<int, BuildingInfo> mDic_BuildingInfo;
    public Dictionary<string, WithdrawInfo> mDic_WithdrawInfoData;
    public List<int> mList_CanMeanTimeBuild;
    public Dictionary<int, int> mDic_brickAllBricks;
}

/// <summary>
/// 关卡基础信息
/// </summary>
public class BuildingInfo
{
    public int ScenseIndex;
    public bool IsCompleted;
    public int brickIndex;
    public System.DateTime buildCompletesTime;
    public BuildingInfo(int mindex,bool misCompletes=false,int mMakingIndex=0)
    {
        this.ScenseIndex = mindex;
        this.IsCompleted = misCompletes;
        this.brickIndex = mMakingIndex;
    }
}
#endregion

#region 数据操作
public class Complex
{
    public const string key = "GameData_Complex_key1";
    public ComplexData Data;

    public Complex()
    {
        LoadData();
    }
    /// <summary>
    /// Saved data is used as it is. With no save, a fresh object records building 1 and lists it as
    /// buildable, while the withdraw dictionary stays null.
    /// </summary>
    public void LoadData()
    {
        Data = SaveGame.Load<ComplexData>(key);
        if (Data == null)
        {
            Data = new ComplexData();
            Data.mDic_BuildingIsComplete = new Dictionary<int, bool>();
            Data.mDic_BuildingInfo = new Dictionary<int, BuildingInfo>();
            Data.mDic_BuildingInfo.Add(1, new BuildingInfo(1, false, 0));

            Data.mList_CanMeanTimeBuild = new List<int>();
            Data.mList_CanMeanTimeBuild.Add(1);
            Data.mDic_brickAllBricks = new Dictionary<int, int>(30);
        }
        // A loaded save whose brick-total dictionary is null gets an empty one, so readers such as
        // the schedule info can call ContainsKey on it.
        if (Data.mDic_brickAllBricks == null)
        {
            Data.mDic_brickAllBricks = new Dictionary<int, int>(30);
        }
    }

    public void SaveData()
    {
        SaveGame.Save<ComplexData>(key, Data);
    }
}
#endregion
