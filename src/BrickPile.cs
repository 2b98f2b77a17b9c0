/*
 * Builds a box of brick objects at one map point of the current level and shows bricks being taken
 * and restocked. Sub hides bricks from the end of mBricklist. Once fewer than five remain, it sets
 * IsAddingBricks, whose subscription plays a smoke effect, reactivates every brick and clears the
 * flag again. A second subscription, on the gold-brick buff, places a gold effect at the middle
 * brick or recycles it. Show and Hide toggle the root and that effect, CheckPos re-reads the
 * point, and UpdateBrickMaterial swaps materials at most once per five seconds.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;

public class BrickPile : IBrickPile
{
    /// <summary>
    /// Offset from the middle brick to the gold effect.
    /// </summary>
    private static Vector3 mJinzhuanEffectOffset = new Vector3(0, 0, 1);
    /// <summary>
    /// Scales both the spacing between bricks and each brick's size.
    /// </summary>
    private static float mBrickDefaluRotio = 1.5f;//砖块默认大小系数
    private static Vector3 mBrickPileDir = new Vector3(0, 0.3f, -0.5f);//货堆方向

    /// <summary>
    /// Count of shown bricks: indices below it are active, so Sub and Add work at the end of
    /// mBricklist.
    /// </summary>
    private int mRemainBricks; //剩余砖块
    public int PointIndex { get; private set; }
    public Transform mBrickParent { get; private set; }

    private GameObject mBrickRes;
    private List<GameObject> mBricklist;
    /// <summary>
    /// Setting this true starts a refill. The subscription in Init sets it back to false, so the
    /// next true is a change and fires again.
    /// </summary>
    public ReactiveProperty<bool> IsAddingBricks { get; set; } = new ReactiveProperty<bool>(false);//正在呈递砖块

    private Transform mEffect;
    private MEffectInfo mJinzhuanEffectInfo;

    public BrickPile(int pointIndex, BrickPileScale pileScale = null)
    {
        // If the level has no such point, the constructor returns before building or subscribing,
        // so mBrickParent and mBricklist stay null; Show, Hide and Sub check for that.
        var pdata = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BrickGetPointInfo(pointIndex);
        if (pdata == null)
        {
            IDebug.LogWarning("输入货运点有误:" + pointIndex);
            return;
        }

        var createpoint = UnitTrans.ToPosition(pdata.Info.MPosition);
        this.PointIndex = pointIndex;
        // The default box of 6 long, 2 wide and 3 high holds 36 bricks.
        if (pileScale == null)
        {
            pileScale = new BrickPileScale
            {
                Long = 6,
                Wigth = 2,
                Heitht = 3,
            };
        }
        Init(createpoint, pileScale);

        Singlton<MainGame>.Instance.IsGoldBrickBuff.Subscribe((value) =>
         {
             if (value && !mBrickParent.gameObject.activeSelf)
             {
                 return;
             }

             if (value)
             {
                 mJinzhuanEffectInfo = EffectMgr.GetEffect("effect_jinzhuan");
                 mEffect = mJinzhuanEffectInfo.GetEffect();
                 int childcount = mBrickParent.childCount;
                 // Middle child: with 36 bricks, (int)(36 * 0.5) gives index 18.
                 mEffect.position = mBrickParent.GetChild((int)(childcount * 0.5f)).position + mJinzhuanEffectOffset;

             }
             else
             {
                 if (mJinzhuanEffectInfo == null || mEffect == null)
                 {
                     return;
                 }
                 mJinzhuanEffectInfo.RecycleEffect(mEffect);
             }
         });
    }

    private void Init(Vector3 creatPoint, BrickPileScale pilescale)
    {
        // Outside play mode nothing is built, so mBrickParent and mBricklist stay null.
        if (!Application.isPlaying)
        {
            return;
        }
        GameObject brickPileR = new GameObject("BrickPilePoint" + PointIndex);

        mBrickRes = Resources.Load<GameObject>("MapModule/Brick_default");

        mBrickParent = brickPileR.transform;
        // The root survives scene loads; the shown code never destroys it, and Hide and Show
        // control whether it is seen.
        UnityEngine.Object.DontDestroyOnLoad(mBrickParent);
        brickPileR.transform.position = creatPoint + mBrickPileDir;
        brickPileR.transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));

        Vector3 resScale = mBrickRes.transform.localScale;
        mBricklist = new List<GameObject>(pilescale.Long * pilescale.Wigth * pilescale.Heitht);
        // Height is the outer loop, so mBricklist holds the bottom layer first, and Sub, which
        // hides from the end, empties the top layer first.
        for (int y = 0; y < pilescale.Heitht; y++)
        {
            //摆放高度
            for (int z = 0; z < pilescale.Long; z++)
            {
                //摆放长度
                for (int x = 0; x < pilescale.Wigth; x++)
                {
                    //摆放宽度
                    GameObject brickobj = GameObject.Instantiate(mBrickRes, mBrickParent, false);

                    // With a prefab scale of (1, 1, 1), the brick at x 1, y 2, z 3 sits at (1.5,
                    // 3, 4.5).
                    brickobj.transform.localPosition = (new Vector3(resScale.x * x, resScale.y * y, resScale.z * z)) * mBrickDefaluRotio;
                    // The new root has unit scale, so lossyScale here equals the prefab's scale
                    // and each brick ends up 1.5 times its prefab size, matching the spacing.
                    brickobj.transform.localScale = brickobj.transform.lossyScale * mBrickDefaluRotio;

                    mBricklist.Add(brickobj);
                }
            }
        }
        mRemainBricks = mBricklist.Count;


        // Refill: smoke for one second near the pile, all bricks active, count back to full, then
        // the flag cleared.
        IsAddingBricks.Subscribe(value =>
        {
            if (value)
            {
                var effectinfo = EffectMgr.GetEffect("effect_xiangziyan");
                var meffect = effectinfo.GetEffect();
                meffect.transform.position = mBrickParent.position + new Vector3(-2, 1, 1);
                Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ => { effectinfo.RecycleEffect(meffect); });
                foreach (var item in mBricklist)
                {
                    item.gameObject.SetActive(true);
                }
                mRemainBricks = mBricklist.Count;
                IsAddingBricks.Value = false;
            }
        });
    }

    /// <summary>
    /// 减少砖块
    /// </summary>
    public void Sub(int bricks)
    {
        if (mBricklist == null)
        {
            return;
        }
        // The refill runs inside the setter, so the count jumps back at once: with 36 bricks the
        // 32nd call leaves 4, hides index 4, then all bricks reappear.
        mRemainBricks--;
        mBricklist[mRemainBricks].SetActive(false);
        if (mRemainBricks < 5)
        {
            //呈递新砖块
            IsAddingBricks.Value = true;
        }

    }

    /// <summary>
    /// 添加砖块
    /// </summary>
    public void Add(int bricks)
    {
        if (mRemainBricks >= mBricklist.Count)
        {
            return;
        }
        mBricklist[mRemainBricks].SetActive(true);
        mRemainBricks++;
    }

    /// <summary>
    /// 显示货堆
    /// </summary>
    public void Show()
    {
        if (mBrickParent == null)
        {
            return;
        }
        mBrickParent.gameObject.SetActive(true);
        // Showing always refills the pile and plays the smoke.
        IsAddingBricks.Value = true;
        // The gold effect is only re-shown if the buff subscription already created one.
        if (Singlton<MainGame>.Instance.IsGoldBrickBuff.Value && mEffect != null && mJinzhuanEffectInfo != null)
        {
            mEffect.gameObject.SetActive(true);
        }
    }
    public void Hide()
    {
        if (mBrickParent == null)
        {
            return;
        }
        mBrickParent.gameObject.SetActive(false);
        if (mEffect != null)
        {
            mEffect.gameObject.SetActive(false);
        }
    }

    public void UpdateBrickMaterial(Material m)
    {
        // A call within five seconds of the last applied one is dropped: applied at 0 s, ignored
        // at 3 s, applied again at 6 s.
        if (this.mBricklist==null||mBricklist.Count==0|| isUpdate)
        {
            return;
        }
        isUpdate = true;
        Observable.Timer(TimeSpan.FromSeconds(UpdateMaterialTimeDis)).Subscribe((_) => { isUpdate = false; });
        foreach (var item in mBricklist)
        {
            // Only the first MeshRenderer under each brick gets the material.
            item.transform.GetComponentsInChildren<MeshRenderer>()[0].material = m;
        }
    }
    static float UpdateMaterialTimeDis = 5;
    bool isUpdate = false;

    public void CheckPos()
    {
        var pdata = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BrickGetPointInfo(PointIndex);
        // Moves the pile to the point from the current level's data, using the same offset as
        // Init. A level without that point leaves the pile where it is.
        if (pdata == null || mBrickParent == null)
        {
            return;
        }
        mBrickParent.position = UnitTrans.ToPosition(pdata.Info.MPosition) + mBrickPileDir;
    }

    /// <summary>
    /// Brick counts per axis: Long along local z, Wigth along x, Heitht along y.
    /// </summary>
    public class BrickPileScale
    {
        public int Long;
        public int Wigth;
        public int Heitht;
    }
}
