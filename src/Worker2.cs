/*
 * Runs a worker that repeatedly walks a path, picks up a batch of bricks, carries them to their
 * target, and throws them into place for coins. AutoMove starts the first leg. Each finished leg
 * sets IsRunOnce to true, and its subscriber then drops any bricks still carried, fetches the next
 * batch and starts the next DOPath tween. When no batch comes back, the worker walks a pile path,
 * boards the bus and is destroyed. LateUpdate calls BrickBuildCheck, which can drop the bricks
 * earlier once the worker is near brickdispoint. Tween speed follows WorkerNowSpeed through
 * GetTwennerTimeScale.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

public class Worker2 : Worker
{
    protected ParticleSystem mEffect_jinbisan;
    /// <summary>
    /// Cache shared by every Worker2 instance; the EffectInfo property fills it on first use.
    /// </summary>
    protected static MEffectInfo mEffectInfo;
    /// <summary>
    /// The head effect is placed one unit above the worker's position.
    /// </summary>
    protected static Vector3 mEffectJinbisanOffset = new Vector3(0, 1f, 0);
    /// <summary>
    /// A -90 degree turn on X, applied to the head effect through GetQuaternion.
    /// </summary>
    protected static Vector3 mRotation = new Vector3(-90, 0, 0);
    /// <summary>
    /// Seconds the head effect stays out before it is recycled.
    /// </summary>
    protected const int mEffectJinbiSanRecycleTime = 1;
    /// <summary>
    /// Holds the most recent recycle timer subscription; each new head effect overwrites it.
    /// </summary>
    protected IDisposable mObservable;

    /// <summary>
    /// Every subscription made here uses AddTo(this), so it ends when this GameObject is destroyed.
    /// </summary>
    public override void Start()
    {
        base.Start();
        // ReactiveProperty pushes its current value on subscribe, so the skip type is applied at
        // once and again on every change.
        Singlton<MainGame>.Instance.UsingSkipType.Subscribe(vauleType =>
        {
            Singlton<MainGame>.Instance.UpdateUsingSkipType(this.transform, vauleType);
        }).AddTo(this);
        SetEffect_jinbisan();
        SetEffect_Speedup();
        TalkSystemMgr.Instance.AddWorker(this.transform);
    }

    protected static Quaternion GetQuaternion => Quaternion.Euler(mRotation);
    /// <summary>
    /// The first access asks EffectMgr for the effect; every later access, from any instance,
    /// returns the cached value.
    /// </summary>
    protected static MEffectInfo EffectInfo
    {
        get
        {
            if (mEffectInfo == null)
            {
                mEffectInfo = EffectMgr.GetEffect("effect_jinbisan_man");
            }

            return mEffectInfo;
        }
    }
    /// <summary>
    /// The captured local mEffect acts as a guard. While an effect is out, further true values are
    /// ignored, and the timer clears it after one second, so each worker shows at most one head
    /// effect at a time. False values do nothing; only the timer removes the effect.
    /// </summary>
    public void SetEffect_jinbisan()
    {
        Transform mEffect = null;
        Singlton<MainGame>.Instance.WorkerHeadIsShowEffect.Subscribe(value =>
        {
            if (value)
            {
                if (mEffect != null)
                {
                    return;
                }

                mEffect = EffectInfo.GetEffect();
                mEffect.position = this.transform.position + mEffectJinbisanOffset;
                mEffect.SetPositionAndRotation(this.transform.position + mEffectJinbisanOffset, GetQuaternion);
                mObservable = Observable.Timer(TimeSpan.FromSeconds(mEffectJinbiSanRecycleTime))
                    .Subscribe(_ =>
                    {
                        // Uses the static cache, which the EffectInfo access above has already
                        // filled before this timer can fire.
                        mEffectInfo.RecycleEffect(mEffect);
                        mEffect = null;
                    }).AddTo(this);
            }
        }).AddTo(this);
    }

    /// <summary>
    /// Two effects are handled here. A short flash plays on each speed-level change. A lasting
    /// effect stays parented to the worker while the speed-up flag is true.
    /// </summary>
    public void SetEffect_Speedup()
    {
        MEffectInfo effectInfo = null;
        Transform effect = null;

        // Skip(1) drops the value delivered on subscribe, so only later level changes play the
        // flash, which is recycled after half a second.
        Singlton<MainGame>.Instance.WorkerSpeedLv.Skip(1).Subscribe(value =>
        {
            var effectInfo1 = EffectMgr.GetEffect("effect_jiasushijian");
            var effect1 = effectInfo1.GetEffect();
            effect1.SetParent(transform);
            effect1.localPosition = Vector3.zero;
            Observable.Timer(TimeSpan.FromSeconds(0.5d))
                .Subscribe(_ =>
                {
                    if (effectInfo1 != null && effect1 != null)
                    {
                        effectInfo1.RecycleEffect(effect1);
                    }
                });
        }).AddTo(this);

        // A true value fetches an effect and parents it at the worker's origin; a false value
        // recycles it.
        Singlton<MainGame>.Instance.WorkerSpeedControl.WorkerIsSpeedUping.Subscribe(value =>
        {
            if (value)
            {
                effectInfo = EffectMgr.GetEffect("effect_jiasushijian");
                effect = effectInfo.GetEffect();
                effect.SetParent(transform);
                effect.localPosition = Vector3.zero;
            }
            else
            {
                if (effectInfo != null && effect != null)
                {
                    effectInfo.RecycleEffect(effect);
                }
            }
        }).AddTo(this);
    }

    private const float durTime = 0.5f;

    /// <summary>
    /// The tween currently moving the worker; ListenSpeed rescales it whenever the speed changes.
    /// </summary>
    protected Tweener mUsingTweener;
    private PathType mDoPathType;
    /// <summary>
    /// Ease and duration used by DOLookAt to turn the worker toward each new waypoint.
    /// </summary>
    private Ease mRotationType = Ease.OutCirc;
    private float mRotationTime = 0.2f;
    /// <summary>
    /// The first leg follows path 0 for mWorkerLevel. IsRunOnce is forced to false before
    /// subscribing, so the immediate callback on subscribe returns early. After that the loop
    /// advances only when a leg's OnComplete sets it to true.
    /// </summary>
    public override void AutoMove()
    {
        var mMovePath = Singlton<BrickMgr>.Instance.GetDoTweenPathByMovePath(0, mWorkerLevel);
        // Duration is the open path length divided by mDefalutRunTime, so a 20-unit path takes 5
        // seconds at time scale 1.
        mUsingTweener = transform.DOPath(mMovePath, GetOnceRunTime(mMovePath, false), mDoPathType, PathMode.Full3D, 10).SetEase(Ease.Linear)
            .SetLookAt(0.000f).OnComplete(() =>
            {
                IsRunOnce.Value = true;
            }).SetAutoKill();
        // With a current speed of 6 and a default of 3, the scale is 2 and the leg finishes in
        // half the time.
        mUsingTweener.timeScale = 1 * GetTwennerTimeScale;
        IsRunOnce.Value = false;
        IsRunOnce.Subscribe(value =>
        {
            if (!value)
            {
                return;
            }
            // ReactiveProperty only notifies on a change, so resetting to false lets the next
            // OnComplete's true fire again.
            IsRunOnce.Value = false;
            // Covers bricks that are still carried when the leg ends because BrickBuildCheck never
            // came within BrickMinDis.
            if (UsingBrickInfo.Count > 0)
            {
                DiscardBrick();
            }

            List<BrichInfo> mBrichInfos = null;
            // New bricks are requested only in the Working state; otherwise mBrichInfos stays null
            // and the worker leaves.
            if (Singlton<WorkerCreatControl>.Instance.MyWorkerState.Value == WorkerCreatControl.WorkerState.Working)
            {
                // When the configured batch is 1, MakingLevel is below 5 and at least 5 bricks
                // remain, the batch size cycles through WorkerBricks. For example, index 2 takes 2
                // bricks and moves to 3; index 3 takes 2 and wraps to 0. With fewer than 5 bricks
                // remaining the batch stays at 1, and any other configured size is used as it is.
                int mTempWorkerBricks = GameDataMgr.Simple.Data.WorkerOnceBricks;
                if (mTempWorkerBricks == 1)
                {
                    if (GameDataMgr.Simple.MakingLevel < 5)
                    {
                        if (Singlton<GameBuildingMgr>.Instance.RemainBricks < 5)
                        {
                            mTempWorkerBricks = 1;
                        }
                        else
                        {
                            mTempWorkerBricks = WorkerBricks[WorkerBricksIndex];
                            WorkerBricksIndex++;
                            if (WorkerBricksIndex >= WorkerBricks.Length)
                            {
                                WorkerBricksIndex = 0;
                            }
                        }
                    }
                }

                mBrichInfos = Singlton<BrickMgr>.Instance.GetBrickInfo(mTempWorkerBricks);
            }

            // With no batch, the worker walks the pile path one below the index MapDataGet
            // returns, turning at each waypoint. At the end it boards the bus if there is one,
            // then destroys itself. The return skips the carrying steps below.
            if (mBrichInfos == null || mBrichInfos.Count == 0)
            {
                var mindex = MapDataGet.GetData(mWorkerLevel).GetBrickPileMovePaths(WorkerIndexInfo.BrickPilePointIndex);
                Vector3[] mv = Singlton<BrickMgr>.Instance.GetDoTweenPathByMovePath(mindex-1, mWorkerLevel);
                mUsingTweener = transform.DOPath(mv, GetOnceRunTime(mv, false), mDoPathType, PathMode.Full3D, 10).SetEase(Ease.Linear).OnWaypointChange(p =>
                {
                    transform.DOLookAt(mv[p], mRotationTime, AxisConstraint.Y).SetEase(mRotationType);
                }).OnComplete(() =>
                {
                    if(Singlton<WorkerCreatControl>.Instance.MyWorkerBus != null) {
                        Singlton<WorkerCreatControl>.Instance.MyWorkerBus.PeopleGetOnBus();
                    }
                    Destroy(gameObject);
                }).SetAutoKill();
                mUsingTweener.timeScale = 1 * GetTwennerTimeScale;
                return;
            }

            // The batch becomes the carried bricks, and the pile at this worker's pile index is
            // reduced by the batch size.
            ListExtension.Copy(UsingBrickInfo, mBrichInfos);
            Singlton<BrickPileMgr>.Instance.BrickPileSub(WorkerIndexInfo.BrickPilePointIndex, mBrichInfos.Count);
            // The whole batch travels along the path of its first brick's PathPointIndex.
            Vector3[] mMovePaths = Singlton<BrickMgr>.Instance.GetDoTweenPathByMovePath(
                UsingBrickInfo[0].PathPointIndex,
                mWorkerLevel);
            // Only the distance walked counts, so the leg runs at the default speed.
            float tTimer = GetOnceRunTime(mMovePaths, false);
            mUsingTweener = transform.DOPath(mMovePaths, tTimer, mDoPathType, PathMode.Full3D, 10).SetEase(Ease.Linear).OnWaypointChange(p =>
            {
                transform.DOLookAt(mMovePaths[p], mRotationTime, AxisConstraint.Y).SetEase(mRotationType);
            }).OnComplete(() =>
            {
                // Setting true here closes the loop: the subscriber above runs again for the next
                // batch.
                IsRunOnce.Value = true;
            });

            mUsingTweener.timeScale = 1f * GetTwennerTimeScale;

            SetActionState(WorkerActionState.Brick);

            Singlton<AirCorridorPathControl>.Instance.HadShowMovePathIndex.Value =
                UsingBrickInfo[0].PathPointIndex;

            Singlton<BrickPileMgr>.Instance.SetPileBrickMaterial(Singlton<BrickMgr>.Instance.GetBrickMaterial(mBrichInfos[0].type));

            // The drop point comes from the first brick's target and path index; BrickBuildCheck
            // measures against it every frame.
            brickdispoint = CountMinPoint(UnitTrans.ToPosition(mBrichInfos[0].MPosition), mBrichInfos[0].PathPointIndex);
        }).AddTo(this);
        ListenSpeed();
    }

    /// <summary>
    /// Static, so the 1, 1, 2, 2 cycle and its index are shared by all workers, not kept per
    /// worker.
    /// </summary>
    public static int[] WorkerBricks = { 1, 1, 2, 2 };
    public static int WorkerBricksIndex = 0;

    private void OnDestroy()
    {
        mUsingTweener = null;
    }
    
    protected ReactiveProperty<bool> IsRunOnce = new ReactiveProperty<bool>(false);//这表示正在来回走，，true 是回了小队

    /// <summary>
    /// Units of path walked per second at time scale 1.
    /// </summary>
    protected float mDefalutRunTime = 4;
    public void LateUpdate()
    {
        BrickBuildCheck();
    }

    /// <summary>
    /// Returns when nothing is carried or a scene is loading. Because DiscardBrick clears the list,
    /// a batch is dropped once and later frames return at the first check.
    /// </summary>
    public override void BrickBuildCheck()
    {
        if (UsingBrickInfo.Count == 0)
        {
            return;
        }

        if (Singlton<MainGame>.Instance.IsLoadingScense)
        {
            return;
        }

        ProfilerSample.BeginSample("obser.LateUpdate");
        if (Vector3.Distance(transform.position, brickdispoint) < BrickMinDis)
        {
            DiscardBrick();
        }

        ProfilerSample.EndSample();
    }

    /// <summary>
    /// While a building scene is being entered it returns without clearing, so the bricks stay
    /// carried. Otherwise each brick flies from the worker, up to its target plus mAddPos, then
    /// down to the target. Its scale, rotation and building log are set at once, and the landing
    /// effects wait for the flight to finish. Coins are added together as the per-brick coin times
    /// the carried count; for example, 3 bricks at 10 coins each add 30.
    /// </summary>
    protected void DiscardBrick()
    {
        if (Singlton<MainGame>.Instance.IsEnteringBuildingScnese)
        {
            return;
        }

        int mOnceCoinLimit = Singlton<GetDataMgr>.Instance.GetBrickCoin();
        SetActionState(WorkerActionState.DiscardBrick);
        for (int i = 0; i < UsingBrickInfo.Count; i++)
        {
            // Locals declared inside the loop give each completion callback its own brick.
            var mindex = i;
            var mbrickinfo = UsingBrickInfo[mindex];
            var mobj = Singlton<BrickMgr>.Instance.GetBrickObj(mbrickinfo.type);
            if (mobj != null)
            {
                Transform mbrick = mobj.transform;
                mbrick.position = transform.position;
                Vector3 mEnd = UnitTrans.ToPosition(mbrickinfo.MPosition);
                Vector3 mAddPosition = mEnd + mAddPos;
                Vector3 mStart = transform.position;
                Vector3[] mv = new Vector3[] { mStart, mAddPosition, mEnd };
                mbrick.DOPath(mv, Singlton<BrickMgr>.Instance.BrickFlayTargetTime, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Singlton<MainGame>.Instance.ShowCoinUIAni(UnitTrans.ToPosition(mbrickinfo.MPosition), mOnceCoinLimit);
                    var meffectInfo = EffectMgr.GetEffect("effect_zhuanya");

                    var meffect = meffectInfo.GetEffect();
                    meffect.position = mbrick.position + mEffectOffset;
                    meffect.SetParent(mbrick);

                    Observable.Timer(TimeSpan.FromSeconds(1))
                        .Subscribe(_1 =>
                        {
                            meffectInfo.RecycleEffect(meffect);
                        });

                    // After landing, the brick is handed to GameAutoCombin and parented under its
                    // type's parent.
                    Singlton<GameAutoCombin>.Instance.Add(mbrick.gameObject);
                    Singlton<BrickParentMgr>.Instance.SetParent(mbrickinfo.type, mbrick);
                });
                mbrick.localScale = UnitTrans.Toscale(mbrickinfo.MScale);
                mbrick.rotation = UnitTrans.ToQuaternion(mbrickinfo.MQuaternion);
                Singlton<GameBuildingMgr>.Instance.LogBuildingBrickIndex(mWorkerLevel, mbrickinfo.index);
            }
            else
            {
                IDebug.LogError("为空");
            }
        }

        Singlton<MainGame>.Instance.AddGameCoin(mOnceCoinLimit * UsingBrickInfo.Count);
        // Clearing ends the carry, so BrickBuildCheck stops checking.
        UsingBrickInfo.Clear();
    }

    /// <summary>
    /// Sums the segment lengths and, when isComputeBeginEnd is set, adds the closing segment from
    /// the last point back to the first. The total is divided by mDefalutRunTime, and multiplied by
    /// 0.6 when isWorker is false. For points (0,0,0), (3,0,0), (3,4,0): open gives 7/4 = 1.75,
    /// closed gives 12/4 = 3, and closed with isWorker false gives 1.8. An empty array or a single
    /// point gives 0.
    /// </summary>
    public float GetOnceRunTime(Vector3[] pathPoints, bool isComputeBeginEnd = true, bool isWorker = true)
    {
        float distanceTotal = 0;

        int length = pathPoints.Length;
        for (int i1 = 0; i1 < length; i1++)
        {
            if (i1 < length - 1)
            {
                var mVector1 = pathPoints[i1];
                var mVector2 = pathPoints[i1 + 1];
                float distance = Vector3.Distance(mVector1, mVector2);
                distanceTotal += distance;
            }
            else
            {
                if (isComputeBeginEnd)
                {
                    var mVector1 = pathPoints[i1];
                    var mVector2 = pathPoints[0];
                    float distance = Vector3.Distance(mVector1, mVector2);
                    distanceTotal += distance;
                }
            }
        }

        float mTween = distanceTotal / mDefalutRunTime;
        if (!isWorker)//建筑师赢更慢
        {
            mTween *= 0.6f;
        }
        return mTween;
    }

    /// <summary>
    /// Fires at once with the current speed, then on every change, rescaling whichever tween is
    /// current.
    /// </summary>
    protected void ListenSpeed()
    {
        Singlton<MainGame>.Instance.WorkerSpeedControl.WorkerNowSpeed.Subscribe(value =>
        {
            if (mUsingTweener != null)
            {
                mUsingTweener.timeScale = 1 * GetTwennerTimeScale;
            }
        }).AddTo(this);
    }

    /// <summary>
    /// Ratio of the current speed to the default; 1.5 against 1 plays tweens at 1.5 times speed.
    /// </summary>
    protected float GetTwennerTimeScale
    {
        get
        {
            var mDefaultValue = Singlton<MainGame>.Instance.WorkerSpeedDefaultValue;
            return Singlton<MainGame>.Instance.WorkerSpeedControl.WorkerNowSpeed.Value / mDefaultValue;
        }
    }
}
