/*
 * Spawns a helper model that hovers over the brick pile and throws bricks into the building for a
 * limited time. Init sets the run time and calls Enter, which instantiates the model once or
 * reactivates it and places it at BrickPilePoint1. After mEnterTime it starts StartMoveBrick, and
 * after mEnterTime plus the run time it calls Exit. StartMoveBrick sends one brick at a fixed
 * interval, taking it from pile 1 and tweening it to its building position. Exit flies the model
 * up and out, disposes the subscriptions, and hands the object back to MainGame.RecycleSuperMan
 * after one second. Instances are reused, which is why Enter reactivates an existing model.
 */
using BayatGames.SaveGamePro;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;

public class SuperMan
{
    public GameObject mSuperMan { get; private set; }

    private float mRunTime;
    private Transform SuperModel;
    private float mEnterTime = 1;

    /// <summary>
    /// Scratch list filled and cleared on every throw tick.
    /// </summary>
    private List<BrichInfo> UsingBrickInfo = new List<BrichInfo>(4);
    /// <summary>
    /// Level captured in Init; used when logging each placed brick index.
    /// </summary>
    private int mMakeingLevel;

    private static string mBriclPilePointName = "BrickPilePoint1";
    private static Vector3 mOffset1 = new Vector3(-6, 100, 2);
    private static Vector3 mAngle = new Vector3(0, 130, 0);

    private Animator animator;
    /// <summary>
    /// Handle of the brick-throwing interval, kept so Exit can stop it.
    /// </summary>
    private IDisposable mEampObserve;
    private IDisposable mExitObserve;
    private IDisposable mCompleteObserve;

    public void Init(float time)
    {
        mRunTime = time;
        mMakeingLevel = GameDataMgr.Simple.MakingLevel;
        Enter();

        Observable.Timer(TimeSpan.FromSeconds(mEnterTime)).Subscribe(_ => { StartMoveBrick(); });

        mExitObserve = Observable.Timer(TimeSpan.FromSeconds(mEnterTime + mRunTime)).Subscribe(_ => { Exit(); });

        // Completing the building also calls Exit. Exit disposes both this and the timer above, so
        // neither reaches the helper again after it has left or been reused.
        mCompleteObserve = MainGame.Instance.IsCompleteBuild.Subscribe(value =>
        {
            if (value) Exit();
        });
    }

    public void Enter()
    {
        IDebug.Log("超人进场");
        if (mSuperMan == null)
            mSuperMan = UnityEngine.Object.Instantiate(
                Resources.Load<GameObject>("Worker/" + "Superman"));
        else
            mSuperMan.SetActive(true);

        SupermanResetPos();


        SuperModel = mSuperMan.transform;
        // The animator is looked up after positioning. Exit tests it for null to tell whether
        // Enter ever ran.
        animator = SuperModel.transform.GetComponentInChildren<Animator>();
    }

    public void SupermanResetPos()
    {
        // Requires a scene object named BrickPilePoint1; the model starts 100 units above it,
        // offset by (-6, 100, 2), and faces 130 degrees on Y.
        GameObject mBriclPile =
            GameObject.Find(mBriclPilePointName);
        mSuperMan.transform.position = mBriclPile.transform.position +
                                       mOffset1;
        mSuperMan.transform.eulerAngles = mAngle;
    }

    /// <summary>
    /// 动画时长
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public float AnimLenght(string name)
    {
        // Returns the length of the first clip whose name matches exactly, or 0 if none does.
        float mTime = 0;

        foreach (var clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name.Equals(name))
            {
                mTime = clip.length;
                break;
            }
        }

        return mTime;
    }

    /// <summary>
    /// 开始搬砖
    /// </summary>
    private void
        StartMoveBrick()
    {
        animator.SetTrigger("fly");
        //查询搬砖的时间
        float timeDis = 0.057142857f;
        // Speed is set so the clip plays once per throw interval. A 0.5 s clip gives 0.5 /
        // 0.057142857 ≈ 8.75. A missing clip gives 0, which freezes the animator.
        animator.speed = AnimLenght("chaorendiuzhuan") /
                         timeDis;

        // Level captured now, so ticks stop once the player is shown a different level.
        var enterLevel = GameDataMgr.Simple.MakingLevel;
        // The model drops from its spawn height to Y 0.6 over 0.5 s before throwing begins.
        SuperModel.DOMoveY(0.6f, 0.5f)
            .OnComplete(() =>
            {
                animator.SetTrigger("startBan");

                Vector3 offset = new Vector3(0, 2, 0);
                // If the level changed or a building scene is loading during the descent, no
                // interval is started at all.
                if (enterLevel != MainGame.Instance.ShowingLevel || MainGame.Instance.IsEnteringBuildingScnese) return;
                IDisposable mObserver = Observable.Interval(TimeSpan.FromSeconds(timeDis))
                    .Subscribe(v =>
                {
                    IDebug.Log("超人丢转运行中");
                    {
                        if (enterLevel != MainGame.Instance.ShowingLevel || MainGame.Instance.IsEnteringBuildingScnese)
                            return; //为了应对在超人搬砖的时候切场景
                        // Requests one brick per tick. An empty result leaves the loop body unrun.
                        UsingBrickInfo.Copy(BrickMgr.Instance.GetBrickInfo(1));

                        for (int j = 0; j < UsingBrickInfo.Count; j++)
                        {
                            if (SuperModel == null) return;

                            var mbrickinfo = UsingBrickInfo[j];
                            var mbrick = BrickMgr.Instance.GetBrickObj(mbrickinfo.type).transform;
                            // Removes one brick from pile index 1 for each brick thrown.
                            BrickPileMgr.Instance.BrickPileSub(1, 1);
                            // Each brick starts 2 units above the model and flies linearly to its
                            // stored position.
                            mbrick.position = SuperModel.position + offset;

                            MEffectInfo meffectInfo = EffectMgr.GetEffect("effect_zhuantuowei");
                            Transform meffect = meffectInfo.GetEffect();
                            meffect.SetParent(mbrick);
                            meffect.position = mbrick.position;
                            TrailRenderer mTrailRenderer =
                                meffect.GetComponentInChildren<TrailRenderer>();
                            if (mTrailRenderer != null)
                            {
                                // The trail component is switched off and back on after the effect
                                // is re-parented to a reused brick.
                                mTrailRenderer.enabled = false;
                                mTrailRenderer.enabled = true;
                            }

                            mbrick.DOMove(UnitTrans.ToPosition(mbrickinfo.MPosition),
                                    BrickMgr.Instance.BrickFlayTargetTime)
                                .SetEase(Ease.Linear).OnComplete(() =>
                                {
                                    meffectInfo.RecycleEffect(meffect);
                                    // Coins are paid on landing, at the current WorkerIncome, not
                                    // at launch.
                                    MainGame.Instance.ShowCoinUIAni(mbrick.position);
                                    MainGame.Instance.AddGameCoin((int)MainGame.Instance.WorkerIncome.Value);

                                    MEffectInfo brickDownEffect = EffectMgr.GetEffect("effect_zhuanya");
                                    Transform me = brickDownEffect.GetEffect();
                                    me.position = mbrick.position + Worker.mEffectOffset;
                                    Observable.Timer(TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
                                    {
                                        brickDownEffect.RecycleEffect(me);
                                    });

                                    BrickParentMgr.Instance.SetParent(mbrickinfo.type, mbrick);
                                });
                            // Scale and rotation are applied at launch, so the brick flies already
                            // oriented.
                            mbrick.localScale = UnitTrans.Toscale(mbrickinfo.MScale);
                            mbrick.rotation = UnitTrans.ToQuaternion(mbrickinfo.MQuaternion);

                            // Placement is logged as soon as the brick is launched, before it
                            // lands.
                            GameBuildingMgr.Instance.LogBuildingBrickIndex(mMakeingLevel, mbrickinfo.index);
                            GameAutoCombin.Instance.Add(mbrick.gameObject);
                        }

                        UsingBrickInfo.Clear();
                    }
                });
                mEampObserve = mObserver;
                // The interval is also registered with MainGame, without duplicates, so code
                // outside this class can stop it.
                if (!MainGame.Instance.mSupermanObserveList.Contains(mObserver))
                    MainGame.Instance.mSupermanObserveList.Add(mObserver);
            });
    }

    public void Exit()
    {
        mExitObserve?.Dispose();
        mCompleteObserve?.Dispose();
        // If Enter never ran, Exit stops only the timers and skips the animation, recycling, guide
        // step and interval disposal.
        if (animator == null) return;
        animator.speed = 1;
        animator.SetTrigger("back");
        // The model rises to Y 100 over 0.75 s after a 0.1 s delay. Recycling follows at one
        // second, after the flight ends.
        SuperModel.DOMoveY(100, 0.75f).SetDelay(0.1f);
        IDebug.Log("超人出场");
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            MainGame.Instance.RecycleSuperMan(this);
        });

        //引导逻辑
        if (GameDataMgr.Simple.Data.GuideNowStep == 10)
            GuideMgr.Instance.AddStep();
        // The throw interval is disposed last, after the exit animation has been scheduled.
        mEampObserve?.Dispose();
    }
}
