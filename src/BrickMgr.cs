/*
 * Hands out brick placement records for one building level in order and tracks how many remain.
 * Init(buildingLevel) must run first: it stores the level and resets both the read cursor and the
 * reactive remaining count from that level's BrickCounts. Both getters reuse one list instance, so
 * a caller must use each result before the next call. Movement paths are also cached here as point
 * arrays per path index.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class BrickMgr : Singlton<BrickMgr> , IBrickMgr
{
    Transform mBrickParent;

    /// <summary>
    /// 目前数据
    /// </summary>
    public ReactiveProperty<int> RemainAllBricks { get; set; } = new ReactiveProperty<int>();

    /// <summary>
    /// 临时的砖块信息
    /// </summary>
    List<BrichInfo> mList_BrickInfo = new List<BrichInfo>(4);

    /// <summary>
    /// 记录的 路径的动画的数据 减轻GC的负担
    /// </summary>
    Dictionary<int, Vector3[]> mDic_DoTweenPath = new Dictionary<int, Vector3[]>(10);

    public BrickMgr()
    {
        IDebug.Log("BrickMgr.Init");
    }

    /// <summary>
    /// 砖块的父亲节点
    /// </summary>
    public Transform BrickParent
    {
        get
        {
            if (mBrickParent == null)
            {
                mBrickParent = new GameObject("BrickParent").transform;
                mBrickParent.position = Vector3.zero;
            }
            return mBrickParent;
        }
        set
        {
            mBrickParent = value;
        }
    }

    /// <summary>
    /// 砖块飞向目标的时间
    /// </summary>
    public float BrickFlayTargetTime
    {
        get
        {
            return 0.2f;
        }

    }

    #region 砖块信息

    int mBrickIndex;

    int mBuildingLevel;
    
    /// <summary>
    /// 获取修复建筑额砖块信息
    /// </summary>
    /// <param name="bricks"></param>
    /// <returns></returns>
    public List<BrichInfo> GetRecoverBuildingGetBrick(int bricks)
    {
        // Zero yields null, while an exhausted supply yields an empty list, so callers can tell
        // the two apart.
        if (bricks == 0)
        {
            return null;
        }
        mList_BrickInfo.Clear();

        //剩余不够，返回全部。
        if (RemainAllBricks.Value <= 0)
        {
            return mList_BrickInfo;
        }

        // Stops once the remaining count hits zero. For example, with 3 left and 5 requested, it
        // returns 3 records, leaves 0 remaining and moves the cursor by 3. Records are added even
        // when MapScense returns null.
        for (int i = 0; i < bricks && RemainAllBricks.Value > 0; i++)
        {
            mList_BrickInfo.Add(MapDataGet.GetData(mBuildingLevel).MapScense(mBrickIndex));

            mBrickIndex++;//规划座位，即使不开始也是第一块。

            RemainAllBricks.Value -= 1;
        }

        return mList_BrickInfo;
    }

    /// <summary>
    /// 跳过以便拿到正确的砖块信息。
    /// </summary>
    /// <param name="bricks"></param>
    /// <returns></returns>
    public List<BrichInfo> GetBrickInfo(int bricks) {

        //这种情况基本不可能发生，除非建筑完成，但又策划来主动修复这个建筑。
        if (bricks == 0)
        {
            return null;
        }
        mList_BrickInfo.Clear();

        //剩余不够，返回全部。
        if (RemainAllBricks.Value <= 0)
        {
            return mList_BrickInfo;
        }

        // Unlike the loop in GetRecoverBuildingGetBrick, this runs the full requested count
        // without checking what remains. A null record is neither added nor counted and leaves the
        // cursor in place, so the next pass reads the same index.
        for (int i = 0; i < bricks; i++)
        {
            BrichInfo brichInfo = MapDataGet.GetData(mBuildingLevel).MapScense(mBrickIndex);

            if (brichInfo != null)
            {
                mList_BrickInfo.Add(brichInfo);

                mBrickIndex++;//规划座位，即使不开始也是第一块。

                RemainAllBricks.Value -= 1;
            }

        }

        return mList_BrickInfo;
    }


    #endregion




    /// <summary>
    /// 为同一个区域的信息初始化剩余的砖块数量
    /// </summary>
    [System.Obsolete("请使用 Init(int buildingLevel)",true)]
    public void Init()
    {
        // Marked obsolete as an error, so any call to it fails to compile; it also never sets
        // mBuildingLevel, which the getters read.
        IDebug.Log("BrickMgr.Init");
        InitRemainBricks(MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BrickCounts);
    }


    public void Init(int buildingLevel)
    {
        mBuildingLevel = buildingLevel;
        InitRemainBricks(MapDataGet.GetData(mBuildingLevel).BrickCounts);
    }


    /// <summary>
    /// 设置剩余砖块总数
    /// </summary>
    /// <param name="n">砖块总数</param>
    public void InitRemainBricks(int n)
    {
        RemainAllBricks.Value = n;
        mBrickIndex = 0;

    }



    /// <summary>
    /// 获取砖块的预制体
    /// </summary>
    /// <param name="brickType"></param>
    /// <returns></returns>
    public GameObject GetBrickObj(int brickType)
    {
        return BrickTypeMgr.GetBrickOnType(brickType);
    }

    /// <summary>
    /// 获取材质材料
    /// </summary>
    /// <param name="brickType"></param>
    /// <returns></returns>
    public Material GetBrickMaterial(int brickType)
    {
        return BrickTypeMgr.GetBrickMaterialOnType(brickType);
    }

    /// <summary>
    /// 临时获取工人的移动的路径
    /// </summary>
    /// <param name="workerMovePathIndex"></param>
    /// <returns></returns>
    public Vector3[] GetDoTweenPathByMovePath(int workerMovePathIndex, int WorkingLevel)
    {
        // The cache is keyed by path index only, so an array built for one WorkingLevel is
        // returned for any other level until CleanDci_DoTweenPath clears it. A null result means
        // the path has not been built yet.
        Vector3[] vector3s = mDic_DoTweenPath.TryGet(workerMovePathIndex);


        if (vector3s == null)
        {
            var points_path = MapDataGet.GetData(WorkingLevel).MovePaths(workerMovePathIndex);

            vector3s = new Vector3[points_path.Count];
            for (int i = 0; i < points_path.Count; i++)
            {
                vector3s[i] = points_path[i].Pos;
            }

            mDic_DoTweenPath.AddData(workerMovePathIndex, vector3s);
        }

        return vector3s;
    }


    public void CleanDci_DoTweenPath()
    {
        mDic_DoTweenPath.Clear();
    }
}
