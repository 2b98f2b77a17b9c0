using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 粒子特效管理类
/// </summary>
public class EffectMgr
{
    /// <summary>
    /// 存放所有特效的管理池子名称
    /// </summary>
    const string EffectPoolsName = "EffectPools";
    /// <summary>
    /// 掉落进入砖头洞的的特效
    /// </summary>

    public const string Effect_BrickDown = "effect_zhuanya";
    /// <summary>
    /// 超人托底的特效
    /// </summary>
    public const string Effect_SupermanTuowei = "effect_chaorentuowei";

    /// <summary>
    /// 获得金币动画
    /// </summary>

    public const string Effect_CoinAni = "effect_jinbisan";

    /// <summary>
    /// 获得了金币动画
    /// </summary>

    public const string Effect_CoinAniMan = "effect_jinbisan_man";

    /// <summary>
    /// 胜利动画
    /// </summary>

    public const string Effect_Win = "effect_shengliyanhua";

    /// <summary>
    /// 双倍金币特效
    /// </summary>

    public const string Effect_ShuangbeiCoin = "effect_shuangbeijinbi";

    /// <summary>
    /// 堆砖况
    /// </summary>

    public const string Effect_BrickPile = "effect_xiangziyan";

    /// <summary>
    /// 普通砖块堆积
    /// </summary>

    public const string Brick_Tuowei = "effect_zhuantuowei";
    /// <summary>
    /// 金砖堆积
    /// </summary>

    public const string Brick_jinzhuan = "effect_jinzhuan";

    /// <summary>
    /// 工人加速buff
    /// </summary>

    public const string Worker_SpeedUp = "effect_jiasushijian";

    /// <summary>
    /// 场景点击
    /// </summary>

    public const string Click_Screen = "effect_dianji";

    /// <summary>
    /// 按钮点击
    /// </summary>

    public const string Click_Button = "effect_sppdup";

    /// <summary>
    /// 飞出道具
    /// </summary>

    public const string Fly_Tool = "effect_flyTool";

    /// <summary>
    /// 红包拖尾
    /// </summary>

    public const string RedTuowei = "effect_hongbbaotuowei";



    /// <summary>
    /// 可以重用的特效
    /// </summary>
    static Dictionary<string, MEffectInfo> mDic_effectinfo
               = new Dictionary<string, MEffectInfo>(10);
    /// <summary>
    /// 缓存获取的特效
    /// </summary>
    /// <param name="effectname">Effectname.</param>
    public static MEffectInfo GetEffect(string effectname)
    {
        // There is one MEffectInfo per effect name, created on first request and kept for the rest
        // of the run. A miss leaves mEffect null.
        MEffectInfo mEffect;
        mDic_effectinfo.TryGetValue(effectname, out mEffect);
        if (mEffect == null)
        {
            // The constructor looks up the pool, so EffectPools must be registered with
            // PoolManager before the first effect is requested.
            mEffect = new MEffectInfo(EffectPoolsName, effectname);
            // This is reached only after a miss, so Add never meets a duplicate key. A null name
            // throws.
            mDic_effectinfo.Add(effectname, mEffect);

        }
        return mEffect;
    }
}

/// <summary>
/// 特效信息
/// </summary>
public class MEffectInfo
{
    /// <summary>
    /// 管理池名称
    /// </summary>
    private string mPoolname;

    /// <summary>
    /// 特效的名称
    /// </summary>
    private string meffectName;

    /// <summary>
    /// 当前的特效池
    /// </summary>
    private SpawnPool mSpawPool;

    /// <summary>
    /// 正在使用的特效
    /// </summary>
    List<Transform> mUsingEffect = new List<Transform>(10);

    /// <summary>
    /// 创建特效信息
    /// </summary>
    /// <param name="poolsname"></param>
    /// <param name="effectname"></param>
    public MEffectInfo(string poolsname,string effectname)
    {
        mPoolname = poolsname;
        meffectName = effectname;
        // The pool is resolved once here and reused for every spawn and despawn of this effect.
        mSpawPool = PoolManager.Pools[mPoolname];
    }

    /// <summary>
    /// 获取特效
    /// </summary>
    /// <returns></returns>
    public Transform GetEffect()
    {

        Transform mTrans = mSpawPool.Spawn(meffectName);
        // Every spawned transform is tracked so RecycleAllUsingEffect can return the ones not
        // recycled individually.
        mUsingEffect.Add(mTrans);
        return mTrans;
    }

    /// <summary>
    /// 回收特效
    /// </summary>
    /// <returns></returns>
    public void RecycleEffect(Transform mTrans)
    {
        if(mTrans==null)
        {
            return;
        }
        // A transform not currently spawned by this pool is ignored, so recycling it twice does
        // nothing the second time.
        if (!mSpawPool.IsSpawned(mTrans))
        {
            return;
        }
        mSpawPool.Despawn(mTrans);
        // After despawning, the instance is moved back under the pool object, out of whatever
        // parent the caller gave it.
        mTrans.SetParent(this.mSpawPool.transform);
        mUsingEffect.Remove(mTrans);
    }

    /// <summary>
    /// 回收正在使用中的特效
    /// </summary>
    public void RecycleAllUsingEffect()
    {
        // Only items still spawned are despawned. Ones already returned elsewhere just drop from
        // the list. Unlike RecycleEffect, this does not reparent.
        foreach (var item in mUsingEffect)
        {
            if (mSpawPool.IsSpawned(item))
            {
                mSpawPool.Despawn(item);          
            }
        }
        mUsingEffect.Clear();
    }
}
