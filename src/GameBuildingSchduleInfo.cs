/*
 * Tracks how many bricks each level has built, in PlayerPrefs under one key per level.
 * LevelSchduleInfo reads progress and compares it with the level's brick total. UpdateSchduleInfo
 * writes progress so it only moves forward and is capped at the map's total.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 关卡建造进度信息
/// </summary>
public class GameBuildingSchduleInfo : IGameBuildingSchduleInfo
{
    /// <summary>
    /// 游戏信息的前缀
    /// </summary>
    public string InfoPrefabKeyBase => "GameBuildingSchduleInfo";

    /// <summary>
    /// 游戏信息的键，每个关卡都有自己的前缀
    /// </summary>
    Dictionary<int, string> mDic_level_key = new Dictionary<int, string>(20);
    /// <summary>
    /// Builds the key once per level and keeps it in the dictionary; level 3 gives
    /// "GameBuildingSchduleInfo:3".
    /// </summary>
    public string InfoPrefabsKey(int level)
    {
        string key = mDic_level_key.TryGet(level);
        if (string.IsNullOrEmpty(key))
        {
            key = InfoPrefabKeyBase + ":" + level;
            mDic_level_key.Add(level, key);
        }
        return key;
    }

    /// <summary>
    /// 获取该关卡的进度
    /// </summary>
    /// <param name="level">要进入的关卡</param>
    public void LevelSchduleInfo(int level, out int brickIndex, out int brickAllcounts, out bool isComplete)
    {
        string key = InfoPrefabsKey(level);
        // An unset key reads as 0.
        brickIndex = PlayerPrefs.GetInt(key);//本关卡已经搭建的砖块数量
        // A per-level total stored in Complex data takes precedence over the map data's count.
        if (GameDataMgr.Complex.Data.mDic_brickAllBricks.ContainsKey(level))
        {
            brickAllcounts = GameDataMgr.Complex.Data.mDic_brickAllBricks[level];
        }
        else
        {
            brickAllcounts = MapDataGet.GetData(level).BrickCounts;//本关卡所有砖块数量
        }
        isComplete = brickIndex >= brickAllcounts;//砖块是否搭建完毕
    }

    /// <summary>
    /// 更新关卡基础信息
    /// </summary>
    public void UpdateSchduleInfo(int level, int brickIndex,bool isComplete)
    {
        string key = InfoPrefabsKey(level);
        int senseBrickAotalCount = MapDataGet.GetData(level).BrickCounts;
        //已搭建数量
        if (isComplete || brickIndex >= senseBrickAotalCount)
        {
            PlayerPrefs.SetInt(key, senseBrickAotalCount);
            return;
        }
        //当前储存值
        int saveValue = PlayerPrefs.GetInt(key);
        // Progress never goes back: with 12 saved, 10 is ignored and 15 is stored.
        if (brickIndex < saveValue)
        {
            return;
        }
        else
        {
            PlayerPrefs.SetInt(key, brickIndex);
        }
    }
}
