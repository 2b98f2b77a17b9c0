/*
 * Sorts brick transforms under parent objects that hang beneath one lazily created BigParent.
 * GetParent keeps one parent per brick type, while SetParent puts bricks into numbered batch
 * parents of at most OnceMeshs bricks. When a batch is full, ConbinMaterials.Combin runs on its
 * parent before the next batch starts. ConBinUsingBrick combines the last, partly filled batch.
 */
using System.Collections.Generic;
using UnityEngine;


public class BrickParentMgr : Singlton<BrickParentMgr>
{

    /// <summary>
    /// 记录当前索引对应的父亲节点
    /// </summary>
    private Dictionary<int /*索引*/, Transform> mDic_BrickType_Parent = new Dictionary<int, Transform>(20);

    /// <summary>
    /// 一个父亲，制造固定值的Mesh
    /// </summary>
    private Dictionary<int /*索引*/, Transform> mDic_index_brickParent = new Dictionary<int, Transform>(10);

    private const int OnceMeshs = 200;

    Transform mAllParent;
    List<Transform> mListBrick;

    int mUsingIndex;
    private Transform AllParent
    {
        get
        {
            if (mAllParent == null)
            {
                mAllParent = new GameObject("BigParent").transform;
            }
            return mAllParent;
        }
    }

    public void SetParent(int brickType, Transform mbrickTrans)
    {
        // Each brick must carry an EditorBrichInfo component, which records its type.
        mbrickTrans.GetComponent<EditorBrichInfo>().BrichType = brickType;
        AddBrickToParent(mbrickTrans);
    }

    public Transform GetParent(int brickType)
    {
        Transform trans_bc_type = mDic_BrickType_Parent.TryGet(brickType);

        if (trans_bc_type == null)
        {
            trans_bc_type = new GameObject("BrickParent_" + brickType).transform;

            trans_bc_type.SetParent(AllParent);

            // The key can still exist when its stored Transform was destroyed, which Unity reports
            // as null, so the entry is overwritten rather than added.
            if (mDic_BrickType_Parent.ContainsKey(brickType))
            {
                mDic_BrickType_Parent[brickType] = trans_bc_type;
            }
            else
            {
                mDic_BrickType_Parent.Add(brickType, trans_bc_type);
            }
        }

        return trans_bc_type;
    }

    private void AddBrickToParent(Transform mBrick)
    {

        if (mListBrick == null)
        {
            mListBrick = new List<Transform>(OnceMeshs);
            // The first call moves the index from 0 to 1, so batch parents are numbered from 1.
            mUsingIndex++;
        }

        // For example, the 201st brick finds 200 in the list: BrickParent_1 is combined, the list
        // is cleared, and the brick goes under a new BrickParent_2.
        if (mListBrick.Count >= OnceMeshs)
        {
            Transform parentTransform_Conbin = mDic_index_brickParent.TryGet(mUsingIndex);
            if (parentTransform_Conbin == null)
            {
                IDebug.LogError("逻辑异常");
            }
            else
            {
                //编辑器环境下
                ConbinMaterials.Combin(parentTransform_Conbin.gameObject);
            }



            mListBrick.Clear();
            mUsingIndex++;
        }

        Transform parent = mDic_index_brickParent.TryGet(mUsingIndex);

        if (parent == null)
        {
            parent = new GameObject("BrickParent_" + mUsingIndex).transform;
            mDic_index_brickParent.AddData(mUsingIndex, parent);
            parent.SetParent(AllParent);
        }

        mListBrick.Add(mBrick);

        mBrick.SetParent(parent);
    }

    public void ConBinUsingBrick()
    {

        if (mListBrick == null || mListBrick.Count == 0)
        {
            return;
        }

        Transform parent = mDic_index_brickParent.TryGet(mUsingIndex);

        if (parent == null)
        {
            return;
        }


        //编辑器环境下
        ConbinMaterials.Combin(parent.gameObject);

    }


    public void CleanAll()
    {
        // Only references are dropped and no objects are destroyed; the batch list and index are
        // kept, so batch numbering continues after a clean.
        mAllParent = null;
        mDic_BrickType_Parent.Clear();
        mDic_index_brickParent.Clear();
    }
}
