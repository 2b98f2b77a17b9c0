/*
 * Drives a temporary worker that carries bricks in a loop until no more are handed out, then walks
 * off and removes itself. Init reads the level's entry and move paths, places the worker, and ties
 * income, speed and brick-count values to reactive sources for the component's lifetime.
 * SetTemporaryInfo starts a timer that flips IsStopWorker after the given time. AutoMove walks
 * path 0 first, then re-runs a handler each time IsRunOnce turns true. The handler takes bricks
 * from BrickMgr while WorkerCreatControl reports the temporary state as Working, or, when none are
 * given, walks the pile's exit path, boards the bus and destroys the object.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.AI;
using BayatGames.SaveGamePro;
using DG.Tweening;

/// <summary>
/// 临时工
/// </summary>
public class Temporary : Worker2
{
    public float WorkerTime { get; set; }
    private bool IsStopWorker { get; set; }
    /// <summary>
    /// Never assigned, so it keeps the enum default, DOTween's Linear path type.
    /// </summary>
    private DG.Tweening.PathType mDoPathType;

    /// <summary>
    /// Turns at each waypoint use a 0.2 s OutCirc ease on the Y axis only.
    /// </summary>
    private DG.Tweening.Ease mRotationType = DG.Tweening.Ease.OutCirc;
    private float mRotationTime = 0.2f;

    public override void Start()
    {
        mWorkerAniControl.ChangeMoveState(WorkerAniControl.MoveType.Putongzou);

        WorkerIndexInfo = GetComponent<WorkerIndexInfo>();

        SetEffect_jinbisan();
        SetEffect_Speedup();
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        mWorkerLevel = GameDataMgr.Simple.MakingLevel;
        // Path set 0 is the entry route and set 1 the move route. Each needs at least two points,
        // since the worker stands on point 0 and faces point 1.
        EnterMapPaths = MapDataGet.GetData(mWorkerLevel).MovePaths(0);
        MovePaths = MapDataGet.GetData(mWorkerLevel).MovePaths(1);
        MovingPathIndex = 1;

        if (EnterMapPaths == null || MovePaths == null)
        {
            IDebug.LogError("路径信息为空");
            // On missing paths no subscriptions are made, so MakeMoney, MoveSpeed and animation
            // speed keep their previous values.
            return;
        }

        transform.position = EnterMapPaths[0].Pos;
        transform.LookAt(EnterMapPaths[1].Pos);


        // AddTo(this) disposes these subscriptions when the component is destroyed, which matters
        // because the worker destroys itself later.
        MainGame.Instance.WorkerIncome.Subscribe(value => { MakeMoney = value; }).AddTo(this);

        mWorkerAniControl = GetComponent<WorkerAniControl>();
        MainGame.Instance.WorkerSpeedControl.WorkerNowSpeed.Subscribe(value =>
        {
            MoveSpeed = value;
            // Animation speed is 0.3 times the move speed; a speed of 5 plays at 1.5.
            mWorkerAniControl.ChangeAniSpeed(value * 0.3f);
        }).AddTo(this);


        MainGame.Instance.WorkerOnceMoveBricks.Subscribe(value =>
        {
            mWorkerAniControl.RandomTempMode();
            // The carried-brick enum is offset by one, so a value of 1 selects its first member.
            mWorkerAniControl.ChangeTempOnecBrick((WorkerAniControl.MoveBrickType)value - 1);
        }).AddTo(this);
    }

    /// <summary>
    /// 临时工信息设置
    /// </summary>
    /// <param name="workerTime"></param>
    public void SetTemporaryInfo(float workerTime)
    {
        WorkerTime = workerTime;
        IsStopWorker = false;
        // The timer is not tied to the component, so it can still fire after the worker is
        // destroyed.
        Observable.Timer(TimeSpan.FromSeconds(WorkerTime)).Subscribe(_ => { IsStopWorker = true; });
    }


    /// <summary>
    /// 执行自动工作
    /// </summary>
    public override void AutoMove()
    {
        // The first leg always uses move path 0 and, unlike later legs, turns with SetLookAt(0)
        // rather than per-waypoint DOLookAt.
        var path = BrickMgr.Instance.GetDoTweenPathByMovePath(0, mWorkerLevel);

        mUsingTweener =
            transform.DOPath(
                    path,
                    GetOnceRunTime(path, false, false),
                    mDoPathType,
                    PathMode.Full3D,
                    10)
                .SetEase(Ease.Linear)
                .SetLookAt(0)
                .OnComplete(() => { IsRunOnce.Value = true; })
                .SetAutoKill();

        // Each new tweener gets the current time scale once; later speed changes go through
        // ListenSpeed.
        mUsingTweener.timeScale = 1 * GetTwennerTimeScale;

        // Reset to false before subscribing, because a reactive property replays its current value
        // to a new subscriber. A stale true would start a second leg at once.
        IsRunOnce.Value = false;
        IsRunOnce.Subscribe(value =>
        {
            if (value)
            {
                //重新开始工作          
                IsRunOnce.Value = false;

                //有砖块立刻丢掉
                if (UsingBrickInfo.Count > 0) DiscardBrick();

                List<BrichInfo> mBrichInfos = null;
                // Bricks are handed out only while the temporary state is Working. Otherwise the
                // list stays null and the worker leaves.
                if (Singlton<WorkerCreatControl>.Instance.TemporaryWorker.Value == WorkerCreatControl.WorkerState.Working)
                    mBrichInfos = BrickMgr.Instance.GetBrickInfo(GameDataMgr.Simple.Data.WorkerOnceBricks);

                if (mBrichInfos == null || mBrichInfos.Count == 0)
                {
                    // The exit route comes from the worker's pile index mapped to a move path,
                    // stored one-based, hence the minus one.
                    var mIndex = MapDataGet.GetData(mWorkerLevel).GetBrickPileMovePaths(WorkerIndexInfo.BrickPilePointIndex);
                    var mv = BrickMgr.Instance.GetDoTweenPathByMovePath(mIndex - 1, mWorkerLevel);


                    mUsingTweener =
                        transform.DOPath(
                                mv,
                                GetOnceRunTime(mv, false, false),
                                mDoPathType,
                                PathMode.Full3D,
                                10)
                            .SetEase(Ease.Linear)
                            .OnWaypointChange(p =>
                            {
                                transform.DOLookAt(mv[p], mRotationTime, AxisConstraint.Y)
                                    .SetEase(mRotationType);
                            })
                            .OnComplete(() =>
                            {
                                if (Singlton<WorkerCreatControl>.Instance.TemporaryBus != null)
                                {
                                    Singlton<WorkerCreatControl>.Instance.TemporaryBus.PeopleGetOnBus();
                                    // The working count is decremented only when a bus exists, and
                                    // is clamped so repeated departures cannot push it below zero.
                                    Singlton<WorkerCreatControl>.Instance.WorkingTemproraysCreats--;
                                    if (Singlton<WorkerCreatControl>.Instance.WorkingTemproraysCreats < 0)
                                        Singlton<WorkerCreatControl>.Instance.WorkingTemproraysCreats = 0;
                                }

                                Destroy(gameObject);
                            })
                            .SetAutoKill();

                    mUsingTweener.timeScale = 1 * GetTwennerTimeScale;
                    // This return skips the time scale and carry-animation steps below, which the
                    // leaving leg does not need.
                    return;
                }
                else
                {
                    // The first brick decides both the nearest drop point and which path the
                    // worker walks, so every brick in this batch shares it.
                    brickdispoint = CountMinPoint(UnitTrans.ToPosition(mBrichInfos[0].MPosition), mBrichInfos[0].PathPointIndex);

                    UsingBrickInfo.Copy(mBrichInfos);

                    // The pile is reduced by the number of bricks taken, not by a fixed count.
                    BrickPileMgr.Instance.BrickPileSub(WorkerIndexInfo.BrickPilePointIndex, mBrichInfos.Count);

                    Singlton<AirCorridorPathControl>.Instance.HadShowMovePathIndex.Value = UsingBrickInfo[0].PathPointIndex;

                    var mv = BrickMgr.Instance.GetDoTweenPathByMovePath(UsingBrickInfo[0].PathPointIndex, mWorkerLevel);

                    mUsingTweener =
                        transform.DOPath(
                                mv,
                                GetOnceRunTime(mv, false, false),
                                mDoPathType,
                                PathMode.Full3D,
                                10)
                            .SetEase(Ease.Linear)
                            .OnWaypointChange(p =>
                            {
                                transform.DOLookAt(mv[p], mRotationTime, AxisConstraint.Y)
                                    .SetEase(mRotationType);
                            })
                            .OnComplete(() =>
                            {
                                //重新开始工作
                                IsRunOnce.Value = true;
                            })
                            .SetAutoKill();
                }


                mUsingTweener.timeScale = 1 * GetTwennerTimeScale;


                // Switches to the carrying walk only for carry legs, never for the departure leg.
                SetActionState(WorkerActionState.Brick);
            }
        }).AddTo(this);

        BrickBuildCheck();

        //关联速度
        ListenSpeed();
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="state"></param>
    public override void SetActionState(WorkerActionState state)
    {
        // Null and DiscardBrick both restore the plain walk; Brick uses the temporary carry
        // variant. Other states change nothing.
        switch (state)
        {
            case WorkerActionState.Null:
                mWorkerAniControl.ChangeMoveState(WorkerAniControl.MoveType.Putongzou);
                break;
            case WorkerActionState.Brick:
                mWorkerAniControl.TempChangeMoveState(WorkerAniControl.MoveType.Banzhuanzou);
                break;
            case WorkerActionState.DiscardBrick:
                mWorkerAniControl.ChangeMoveState(WorkerAniControl.MoveType.Putongzou);
                break;
        }
    }
}
