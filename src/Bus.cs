/*
 * Moves a spawned bus along three points: it starts at MovePoints[0], drives to the platform at
 * [1], and once its passengers are done leaves for [2] and destroys itself. DataSetting must be
 * called first, since it creates the BusInfo that every other method reads. The two passenger
 * methods count down their totals and each starts the exit when its count drops below one.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;
using System;

public class Bus : MonoBehaviour,ICar
{
    public class BusInfo
    {
        public Vector3[] MovePoints;
        public int NeedGetOnPeoples;
        public int NeedGetOffPeoples;
        public BusInfo(int mNeedGetOnPeoples, int mNeedGetOffPeoples,Vector3[] mMovePaths)
        {
            NeedGetOnPeoples = mNeedGetOnPeoples;
            NeedGetOffPeoples = mNeedGetOffPeoples;
            MovePoints = mMovePaths;
        }
    }

    /// <summary>
    /// 每次运动的时间
    /// </summary>
    public float mOnceMoveTime
    {
        get
        {
            return 0.5f;
        }
    }

    public float mBusSoundTime = 1f;

    public BusInfo MBusinfo
    {
        get;
        set;
    }


    public void BusEnterPlatfrom()
    {
        transform.LookAt(MBusinfo.MovePoints[1]);
        transform.DOMove(MBusinfo.MovePoints[1], mOnceMoveTime / Singlton<MainGame>.Instance.WorkerSpeedControl.SpeedRotio).SetEase(Ease.Linear);
        // AddTo ties the sound timer to this object, so it is dropped if the bus is destroyed
        // first.
        Observable.Timer(TimeSpan.FromSeconds(mBusSoundTime)).Subscribe(_ =>
        {
            AudioPlay.Play("Bus");
        }).AddTo(this);
    }


    /// <summary>
    /// 公交车离开
    /// </summary>
    public void BusExitPlatfrom()
    {
        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
        {
            transform.LookAt(MBusinfo.MovePoints[2]);
            // Leaving takes two seconds more than arriving, e.g. 2.5 s at speed ratio 1, and the
            // object is destroyed only when this tween completes.
            transform.DOMove(MBusinfo.MovePoints[2], mOnceMoveTime / Singlton<MainGame>.Instance.WorkerSpeedControl.SpeedRotio + 2).SetEase(Ease.Linear).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }).AddTo(this);

    }


    public void DataSetting(int mNeedGetOnPeoples,int mNeedGetOffPeoples,Vector3[] MovePathPoints,out float mPullInTime)
    {
        // Move time shrinks with the speed ratio: 0.5 s at ratio 1, 0.25 s at ratio 2.
        mPullInTime = mOnceMoveTime / Singlton<MainGame>.Instance.WorkerSpeedControl.SpeedRotio;
        MBusinfo = new BusInfo( mNeedGetOnPeoples, mNeedGetOffPeoples, MovePathPoints);
        transform.position = MBusinfo.MovePoints[0];//设置初始位置
        BusEnterPlatfrom();
    }

    /// <summary>
    /// 临时
    /// </summary>
    public void PeopleGetOffBus()
    {
        MBusinfo.NeedGetOffPeoples--;
        if (MBusinfo.NeedGetOffPeoples<1)
        {
            BusExitPlatfrom();
        }
    }

    /// <summary>
    /// 临时
    /// </summary>
    public void PeopleGetOnBus()
    {
        MBusinfo.NeedGetOnPeoples--;
        if (MBusinfo.NeedGetOnPeoples<1)
        {
            IDebug.Log("MainGame.Instance.mIsneedCleanScense:" + Singlton<MainGame>.Instance.mIsneedCleanScense.ToString());
            // When the game has flagged a scene clean-up, it runs before the bus leaves.
            if (Singlton<MainGame>.Instance.mIsneedCleanScense)
            {
                Singlton<MainGame>.Instance.RemoveScenseOther();
            }

            BusExitPlatfrom();
        }
    }

}
