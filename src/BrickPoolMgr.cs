/*
 * Pools brick GameObjects by integer type and maps types to prefabs. BrickPoolMgr keeps a list of
 * inactive objects per type, each parented under a per-type node below one shared "BrickPool"
 * root; getting activates an object, and recycling deactivates and reparents it. BrickTypeMgr
 * reads type-to-path pairs from the MoveBrickTools component on a resource prefab, loads and
 * caches each prefab on first request, and hands out instances through the pool. BrickTypeMgr.Init
 * has to run before the lookups, because the dictionaries are null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class BrickPoolMgr : Singlton<BrickPoolMgr>
{
    public void Init()
    {
    }

    //获得小块池子父物体
    private Transform BrickPoiolParent
    {
        get
        {
            // Also recreates the root after it has been destroyed, since a destroyed Unity object
            // compares equal to null.
            if (mBrickPoolParent == null)
            {
                mBrickPoolParent = (new GameObject("BrickPool")).transform;
            }
            return mBrickPoolParent;
        }
    }
    private Transform mBrickPoolParent;


    Dictionary<int, List<GameObject>> mDic_brickType_Pools = new Dictionary<int, List<GameObject>>(20);
    Dictionary<int, Transform> mDic_brickType_Parent = new Dictionary<int, Transform>(20);

    const string mBrickPoolBaseName = "brickPool_";

    public GameObject GetBrickFromPools(int brickType, GameObject res)
    {
        List<GameObject> lstobj = mDic_brickType_Pools.TryGet(brickType);
        if (lstobj == null)
        {
            lstobj = new List<GameObject>(200);
            mDic_brickType_Pools.Add(brickType, lstobj);
        }

        // Empty pool: a fresh copy is added and taken back at once, so it is returned still
        // parented under the type's pool node.
        if (lstobj.Count == 0)
        {
            var noGameObj = GameObject.Instantiate(res);
            lstobj.Add(noGameObj);

            var poolParent = GetTypeBrickPool(brickType);
            noGameObj.transform.SetParent(poolParent);
        }
        var gameObj = lstobj[0];
        lstobj.RemoveAt(0);
        // Pooled objects are inactive after RecycleBrick, so the caller gets an active one.
        gameObj.SetActive(true);
        return gameObj;
    }

    public void RecycleBrick(int brickType, GameObject mobj)
    {
        List<GameObject> lstobj = mDic_brickType_Pools.TryGet(brickType);

        if (lstobj == null)
        {
            lstobj = new List<GameObject>(200);
            mDic_brickType_Pools.Add(brickType, lstobj);
        }
        mobj.SetActive(false);

        lstobj.Add(mobj);
        var poolParent = GetTypeBrickPool(brickType);
        mobj.transform.SetParent(poolParent);
    }

    /// <summary>
    /// Destroys only objects currently in a pool; bricks handed out are not tracked. The type nodes
    /// are forgotten, so later calls create new ones.
    /// </summary>
    public void CleanAllBrick()
    {

        foreach (var item in mDic_brickType_Pools)
        {
            foreach (var poolitem in item.Value)
            {
                if (poolitem != null)
                {
                    GameObject.Destroy(poolitem);
                }
            }
        }
        mDic_brickType_Pools.Clear();
        mDic_brickType_Parent.Clear();
    }
    Transform GetTypeBrickPool(int brickType)
    {
        Transform brickPool = mDic_brickType_Parent.TryGet(brickType);
        if (brickPool == null)
        {
            brickPool = new GameObject(mBrickPoolBaseName + brickType).transform;
            // A destroyed node leaves its key behind with a null value; removing it first keeps
            // Add from throwing on the duplicate key.
            if (mDic_brickType_Parent.ContainsKey(brickType))
            {
                mDic_brickType_Parent.Remove(brickType);
            }
            mDic_brickType_Parent.Add(brickType, brickPool);
            brickPool.SetParent(BrickPoiolParent);
        }
        return brickPool;
    }
}

public class BrickTypeMgr
{
    static bool mIsInit = false;
    static Dictionary<int, GameObject> mDic_Type_Brick;
    static Dictionary<int, string> mDic_Type_Path;
    /// <summary>
    /// Material names containing this text count as shared brick materials.
    /// </summary>
    static string mBrickPublickStr="Brick";//共享材质判定字符串

    static MoveBrickTools mMoveBrickTools;
    public static void Init()
    {
        if (mIsInit)
        {
            return;
        }
        mIsInit = true;

        var reshelper = Resources.Load<GameObject>("DataPrefab/ResPathLog");
        mMoveBrickTools = reshelper.GetComponent<MoveBrickTools>();

        mDic_Type_Brick = new Dictionary<int, GameObject>(mMoveBrickTools.AllBrckInfoRes.Length);
        mDic_Type_Path = new Dictionary<int, string>(mMoveBrickTools.AllBrckInfoRes.Length);
        // A type listed twice makes Add throw.
        foreach (var item in mMoveBrickTools.AllBrckInfoRes)
        {
            mDic_Type_Path.Add(item.Type, item.Path);
        }
    }
    public static GameObject GetBrickOnType(int type)
    {

        // A failed load is cached as null, so each later call for that type loads again.
        var brick = mDic_Type_Brick.TryGet(type);

        if (brick == null)
        {
            string brickpath = mDic_Type_Path.TryGet(type);
            brick = Resources.Load<GameObject>(brickpath);
            if(!mDic_Type_Brick.ContainsKey(type))
            {
                mDic_Type_Brick.Add(type, brick);
            }
            if (brick == null)
            {
                // The error is logged only in the Windows editor; other platforms just get null.
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    IDebug.LogError("警告:砖块类型为空:" + type + "-" + brickpath);
                }
                return null;
            }
        }

        return BrickPoolMgr.Instance.GetBrickFromPools(type, brick);
    }

    /// <summary>
    /// 获得砖块材质
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Material GetBrickMaterialOnType(int type)
    {
        var brick = mDic_Type_Brick.TryGet(type);
        if (brick == null)
        {
            brick = Resources.Load<GameObject>(mDic_Type_Path.TryGet(type));
            if (!mDic_Type_Brick.ContainsKey(type))
            {
                mDic_Type_Brick.Add(type, brick);
            }
        }
        if (brick == null)
        {
            return null;
        }
        // Reads the first child's renderer; sharedMaterial returns the prefab's material without
        // creating an instance.
        var renderer = brick.transform.GetChild(0).GetComponent<Renderer>();
        if (renderer == null)
        {
            return null;
        }
        var mat = renderer.sharedMaterial;
        // Only a material whose name contains "Brick" is returned; others give null.
        if (mat.name.Contains(mBrickPublickStr))
        {
            return mat;
        }
        return null;
    }
}
