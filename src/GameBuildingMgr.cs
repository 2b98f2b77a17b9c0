/*
 * Tracks and displays how far the bricks of a building level have been placed. LoadBuilding places
 * every brick of a level, and RecoverLastPauseBuilding places the bricks saved from an earlier
 * session. LogBuildingBrickIndex is called after each brick to save the next index or, on the last
 * brick, to mark the level complete. LastMakedIndex counts placed bricks, and UpdateBuildSchdule
 * turns it into the percentage and "placed/total" text pushed through the reactive properties.
 */
using System.Collections.Generic;
using GameTime;
using PathologicalGames;
using Tool.Extension;
using UniRx;
using UnityEngine;

public class GameBuildingMgr : Singlton<GameBuildingMgr>, IGameBuildingMgr
{

    /// <summary>
    /// Number of bricks placed for the current level; ResetData zeroes it and
    /// RecoverLastPauseBuilding sets it to the recovered count.
    /// </summary>
    private int LastMakedIndex;

    public int MakingBrickSchdules;

    public void ResetData()
    {
      LastMakedIndex=  0;
    }

    public void AcceptCompletedBuilding(int level)
    {
        IDebug.Log("完工项目AcceptCompletedBuilding");

        // Completion runs once per level: a second call returns before the counting, completion
        // handling and unlocking happen again.
        if (GameDataMgr.Complex.Data.mDic_BuildingIsComplete.ContainsKey(level))
        {
            return;
        }

        //当前完工的建筑
        GameDataMgr.Complex.Data.mDic_BuildingIsComplete.Add(level, true);

        //完工的数据
        BuildingInfo building = GameDataMgr.Complex.Data.mDic_BuildingInfo.TryGet(level);
        // A level with no info yet gets a fresh record before it is marked complete.
        if (building == null)
        {
            building = new BuildingInfo(level, true, 0);
            GameDataMgr.Complex.Data.mDic_BuildingInfo.Add(level, building);
        }

        GameDataMgr.Complex.Data.mDic_BuildingInfo[level].IsCompleted = true;
        GameDataMgr.Complex.Data.mDic_BuildingInfo[level].buildCompletesTime = GameClock.NowTime;

        //记录该项目完成的详情
        UmengDisMgr.Instance.CountOnPeoples("level_up", level.ToString());
        ProfilerSample.BeginSample("CompleteBuiding");
        Singlton<MainGame>.Instance.CompleteBuiding();
        ProfilerSample.EndSample();
        //解锁下一个场景   
        Singlton<GetDataMgr>.Instance.UnLockNewBuild(level);
    }

    public void Init()
    {
    }

    /// <summary>
    /// 直接加载指定场景
    /// </summary>
    public void LoadBuilding(int level)
    {
        IDebug.Log("直接加载场景");

        MapDataGet.DataMgr dataMgr = MapDataGet.GetData(level);

        if (dataMgr == null)
        {
            IDebug.LogError("没有该地图数据：" + level);
            return;
        }

        IDebug.Log(dataMgr.BrickCounts);

        int count = dataMgr.BrickCounts;

        for (int i = 0; i < count; i++)
        {
            BrichInfo brichInfo = dataMgr.MapScense(i);
            // Types for which no object is returned are skipped; the remaining bricks are still
            // placed.
            GameObject brick_go = Singlton<BrickMgr>.Instance.GetBrickObj(brichInfo.type);

            if (brick_go == null)
            {
                continue;
            }

            Transform mbrickTran = brick_go.transform;
            MPosition position = brichInfo.MPosition;
            mbrickTran.position = UnitTrans.ToPosition(position);
            MQuaternion quaternion = brichInfo.MQuaternion;
            mbrickTran.rotation = UnitTrans.ToQuaternion(quaternion);
            mbrickTran.localScale = UnitTrans.Toscale(brichInfo.MScale);
            //设定父节点
            Singlton<BrickParentMgr>.Instance.SetParent(brichInfo.type, mbrickTran);
            //是否开启自动合并
            Singlton<GameAutoCombin>.Instance.Add(mbrickTran.gameObject);
        }
    }

    /// <summary>
    /// 自动记录正在建造的方块索引
    /// </summary>
    /// <param name="index"></param>
    public void LogBuildingBrickIndex(int level, int index)
    {
        if (GameDataMgr.Complex.Data.mDic_BuildingIsComplete.ContainsKey(level))
        {
            IDebug.LogWarning("该关卡已经搭建完成：" + level);
            return;
        }

        //需要减去
        if (index >= MapDataGet.GetData(level).BrickCounts - 1)
        {
            LastMakedIndex = MapDataGet.GetData(level).BrickCounts;
            GamePrefabsData.UpdateBuildingInfo(level, 0, true);
            AcceptCompletedBuilding(level);
        }
        else
        {
            // The saved index is the next brick to build, and RecoverLastPauseBuilding reads it
            // back.
            GameDataMgr.Simple.MakingBrickIndex = index + 1;
            LastMakedIndex++;
            GamePrefabsData.UpdateBuildingInfo(level, index + 1, false);
        }
        //更新进度
        UpdateBuildSchdule(level);
    }

    /// <summary>
    /// 恢复上次暂停时建造的场景
    /// </summary>
    public void RecoverLastPauseBuilding(int level)
    {
        if (GameDataMgr.Complex.Data.mDic_BuildingIsComplete.ContainsKey(level))
        {
            IDebug.LogError("该关卡已经搭建完成，不能恢复之前暂停搭建的场景：" + level);
            return;
        }
        //需要知道方块的编号   编号指向 prefab中的数据
        int index = GameDataMgr.Simple.MakingBrickIndex;

        // Zero means nothing was built yet, so nothing is placed and the count is left as it is.
        if (index == 0)
        {
            return;
        }
        //需要获取需要的方块编号list 
        ProfilerSample.BeginSample("恢复场景");
        RunTimePrefiler.Begin("恢复场景");
        List<BrichInfo> mRecoverList = Singlton<BrickMgr>.Instance.GetRecoverBuildingGetBrick(index);
        int mBrickCount = mRecoverList.Count;
        IDebug.Log("需要恢复的砖块数量:" + mBrickCount);
        for (int i = 0; i < mBrickCount; i++)
        {
            BrichInfo brichInfo = mRecoverList[i];
            // Unlike in LoadBuilding, the returned object is used without a null check, so each
            // recovered type must yield an object.
            Transform mbrickTran = Singlton<BrickMgr>.Instance.GetBrickObj(brichInfo.type).transform;
            MPosition position = brichInfo.MPosition;
            mbrickTran.position = UnitTrans.ToPosition(position);
            MQuaternion quaternion = brichInfo.MQuaternion;
            mbrickTran.rotation = UnitTrans.ToQuaternion(quaternion);
            mbrickTran.localScale = UnitTrans.Toscale(brichInfo.MScale);
            //设定父节点
            Singlton<BrickParentMgr>.Instance.SetParent(brichInfo.type, mbrickTran);
            Singlton<GameAutoCombin>.Instance.Add(mbrickTran.gameObject);
        }
        // Later calls to LogBuildingBrickIndex add to this count, so progress continues from the
        // recovered bricks.
        LastMakedIndex = mBrickCount;
        RunTimePrefiler.End("恢复场景");
        ProfilerSample.EndSample();
    }

    /// <summary>
    /// 更新进度
    /// </summary>
    /// <param name="buildingLevel"></param>
    public void UpdateBuildSchdule(int buildingLevel)
    {
        int brickIndex = LastMakedIndex;
        int allBrickCount = MapDataGet.GetData(buildingLevel).BrickCounts;
        // For 37 of 120 bricks the ratio is 0.308, the percentage truncates to 30, and the text
        // reads "37/120".
        float schdule = (float)brickIndex / (float)allBrickCount;
        BuildingSchdule.Value = (int)(schdule * 100);
        BuildingBricInfo.Value = string.Format("{0}/{1}", brickIndex, allBrickCount);
        //记录
        RemainBricks = allBrickCount - brickIndex;
    }

    /// <summary>
    /// 当前剩余未完成的方块
    /// </summary>
    public int RemainBricks { private set; get; }

    /// <summary>
    /// 获取场景建造进度
    /// </summary>
    public float BuildingSchduleInfo(int level)
    {
        var mDic = GameDataMgr.Complex.Data.mDic_BuildingInfo;
        if (!mDic.ContainsKey(level))
        {
            return 0;
        }
        if (mDic[level].IsCompleted)
        {
            return 1f;
        }
        // With 45 of 100 saved the result is 0.45; a level missing from the dictionary gives 0 and
        // a completed one gives 1.
        int index = mDic[level].brickIndex;
        int allBrickc = MapDataGet.GetData(level).BrickCounts;
        return (float)index / allBrickc;
    }


    /// <summary>
    /// 获取场景建造进度
    /// </summary>
    public float BuildingSchduleInfo(int level, out int brickIndex, out int allBrick)
    {
        var mDic = GameDataMgr.Complex.Data.mDic_BuildingInfo;

        if (!mDic.ContainsKey(level))
        {

            brickIndex = 0;
            allBrick = 0;
            return 0;
        }
 
        var info = mDic[level];
        allBrick = MapDataGet.GetData(level).BrickCounts;
        if (info.IsCompleted)
        {
            brickIndex = allBrick;
            return 1f;
        }

        brickIndex = info.brickIndex;
        // The ratio is rounded to two decimals through a string, so 1 of 3 bricks gives 0.33.
        return Tool.Extension.TryParseExtension.TryParseFloat(((float)brickIndex / allBrick).ToString("f2"));
    }

    /// <summary>
    /// Holds the percentage from 0 to 100 set by UpdateBuildSchdule; subscribers are notified when
    /// it changes.
    /// </summary>
    public ReactiveProperty<int> BuildingSchdule { get; set; } = new ReactiveProperty<int>();

    public ReactiveProperty<string> BuildingBricInfo { get; set; } = new ReactiveProperty<string>();
}
