/*
 * Exposes the schedule and ornament stores as statics and keeps building progress in Complex data
 * in step with PlayerPrefs. Init needs GameDataMgr initialized first, because it walks Complex
 * data's building dictionary and copies each building's saved progress into it.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 流程数据管理，只储存数据
/// </summary>
public class GamePrefabsData
{
    #region 数据
    /// <summary>
    /// 接口
    /// </summary>
    public static IGameBuildingSchduleInfo GameBuildingSchduleInfo;

    public static GameScenseOrnamentInfo GameScenseOrnamentInfo;
    #endregion

    #region 方法
    public static void Init()
    {
        GameScenseOrnamentInfo = new GameScenseOrnamentInfo();
        GameBuildingSchduleInfo = new GameBuildingSchduleInfo();
        foreach (var item in GameDataMgr.Complex.Data.mDic_BuildingInfo)
        {
            var info = GetBuildingInfo(item.Value.ScenseIndex);
            if (info!=null)
            {
                item.Value.brickIndex = info.brickIndex;
                item.Value.IsCompleted = info.IsCompleted;
            }
        }
    }
    static Dictionary<int, BuildingInfo> mDic_level_buildingInfo = new Dictionary<int, BuildingInfo>(20);
    /// <summary>
    /// Reads the level's progress. An entry already in the dictionary is updated in place and
    /// returned; otherwise a new BuildingInfo is returned.
    /// </summary>
    public static BuildingInfo GetBuildingInfo(int level)
    {
        GameBuildingSchduleInfo.LevelSchduleInfo(level, out int brickIndex, out int brickAllcounts, out bool isComplete);
        var tem = mDic_level_buildingInfo.TryGet(level);
        if (tem==null)
        {
            tem = new BuildingInfo(level, isComplete, brickIndex);
        }
        else
        {
            tem.ScenseIndex = level;
            tem.brickIndex = brickIndex;
            tem.IsCompleted = isComplete;
        }
        return tem;
    }

    /// <summary>
    /// 更新建筑进度
    /// </summary>
    public static void UpdateBuildingInfo(int level, int brickIndex, bool isComplete)
    {
        // Progress is written first and then re-read, so a Complex entry gets the stored
        // forward-only, capped value rather than the raw argument. Levels without an entry only
        // update PlayerPrefs.
        GameBuildingSchduleInfo.UpdateSchduleInfo(level, brickIndex, isComplete);
        if (GameDataMgr.Complex.Data.mDic_BuildingInfo.ContainsKey(level))
        {
            var value = GameDataMgr.Complex.Data.mDic_BuildingInfo[level];
            var info = GetBuildingInfo(level);
            value.brickIndex = info.brickIndex;
            value.IsCompleted = info.IsCompleted;
        }
    }
    #endregion
}
