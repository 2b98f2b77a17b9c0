/*
 * Drives the cars that bring workers to a level and take them away, using three points from the
 * level's map data. Bus_PullIn spawns a car and moves it to the stop at point 1. Each leaving
 * passenger calls Bus_GetOff, and when the count runs out, Bus_OutBound sends the oldest car to
 * point 2 and destroys it. Init also switches workers to rest once no bricks remain.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class WorkerCar : Singlton<WorkerCar>, IWorkerCar
{
    /// <summary>
    /// Passengers still to leave or board; reaching zero triggers the departure.
    /// </summary>
    private int mGetOffPeoples;
    private int mGetOnPeoples;
    public enum UsingCarType
    {
        Bus,SmallCar
    }
    /// <summary>
    /// Set by the latest pull-in and read by Bus_OutBound to pick the run time.
    /// </summary>
    private UsingCarType mUsingCarType;
    private float mSmallCarRunTime = 0.5f;
    private float mBusRunTime = 1f;
    public string mSmallCarPath = "Car/SmallBus";
    public string mBusPath = "Car/Bus";
    /// <summary>
    /// Cars that have arrived and not yet left, in arrival order.
    /// </summary>
    private List<GameObject> mUsingCarList = new List<GameObject>(5);

    public WorkerCar()
    {
        Init();
    }

    public void Init()
    {
        IDebug.Log("WorkerCar.Init");
        ///监听，如果全部砖块建造完毕，来车接下班工人
        Singlton<BrickMgr>.Instance.RemainAllBricks.Subscribe( (value) =>
         {
                if (value==0)
                {
                    IDebug.Log("来车接下班工人");
                    // Puts workers at rest when the remaining brick count reaches 0.
                    Singlton<WorkerCreatControl>.Instance.MyWorkerState.Value = WorkerCreatControl.WorkerState.Rest;
                }
            });
    }

    public void Bus_GetOff()
    {
        mGetOffPeoples--;
        if (mGetOffPeoples <= 0)
        {
            Bus_OutBound();
        }
    }

    public void Bus_GetOn()
    {
        mGetOnPeoples--;
        if (mGetOnPeoples <= 0)
        {
            Bus_OutBound();
        }
    }

    public GameObject GetBus(string path)
    {
        return GameObject.Instantiate(Resources.Load<GameObject>(mBusPath));
    }

    public GameObject GetSmallCar(string path)
    {
        return GameObject.Instantiate(Resources.Load<GameObject>(mSmallCarPath));
    }

    private void AddUsingCar(GameObject obj)
    {
        // Adding the same car twice leaves one entry.
        if (!mUsingCarList.Contains(obj))
        {
            mUsingCarList.Add(obj);
        }
    }

    private GameObject RemoveUsingCar()
    {
        if (mUsingCarList.Count <= 0)
        {
            return null;
        }
        // Takes the oldest car, so departures follow arrival order.
        var obj = mUsingCarList[0];
        mUsingCarList.Remove(obj);
        return obj;
    }

    public void Bus_OutBound()
    {
        // Needs at least three path points: 0 where cars come from, 1 the stop, 2 the exit.
        TransInfoData[] mCarMovePosList = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BusMovePosInfo;
        Vector3 StartPoint = UnitTrans.ToPosition(mCarMovePosList[1].MPosition);
        Vector3 endPoint = UnitTrans.ToPosition(mCarMovePosList[2].MPosition);
        var mbus = RemoveUsingCar();
        // Returns quietly when no car is waiting.
        if (mbus==null)
        {
            return;
        }
        mbus.transform.position = StartPoint;
        mbus.transform.LookAt(endPoint);
        float runTime = 0;

        switch (mUsingCarType)
        {
            case UsingCarType.Bus:
                runTime = mBusRunTime;
                break;
            case UsingCarType.SmallCar:
                runTime = mSmallCarRunTime;
                mbus.GetComponent<SmallCar>().Back();
                break;
        }
        // After a 0.25 second pause, the car runs to the exit in its run time plus 2 seconds, then
        // is destroyed. That is 3 s for a bus and 2.5 s for a small car.
        Observable.Timer(System.TimeSpan.FromSeconds(0.25f)).Subscribe((_) =>
        {
            mbus.transform.DOMove(endPoint, runTime+2).SetEase(Ease.Linear).OnComplete(() =>
            {
                GameObject.Destroy(mbus);
            });
        });
    }
    /// <summary>
    /// Marked obsolete as an error, so any call to this overload fails to compile.
    /// </summary>
    [Obsolete("", true)]
    public void Bus_PullIn(int p1, int p2,out float busRunTime)
    {
        this.mUsingCarType = UsingCarType.Bus;
        this.mGetOffPeoples = p1;
        this.mGetOnPeoples = p2;
        var mCarMovePosList = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BusMovePosInfo;
        var mBus = GetBus(mBusPath);
        this.AddUsingCar(mBus);
        Transform mbusTransform = mBus.transform;
        Vector3 StartPoint = UnitTrans.ToPosition(mCarMovePosList[0].MPosition);
        Vector3 endPoint = UnitTrans.ToPosition(mCarMovePosList[1].MPosition);

        mbusTransform.position = StartPoint;
        mbusTransform.LookAt(endPoint);
        mbusTransform.DOMove(endPoint, this.mBusRunTime).SetEase(Ease.Linear);
        busRunTime = this.mBusRunTime;
    }

    public void Bus_PullIn(int n,out float smallRunTime)
    {
        this.mUsingCarType = UsingCarType.SmallCar;
        mGetOffPeoples = n;
        var mCarMovePosList = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BusMovePosInfo;
        var mBus = GetSmallCar(this.mSmallCarPath);
        this.AddUsingCar(mBus);
        Transform mbusTransform = mBus.transform;
        Vector3 StartPoint = UnitTrans.ToPosition(mCarMovePosList[0].MPosition);
        Vector3 endPoint = UnitTrans.ToPosition(mCarMovePosList[1].MPosition);

        Vector3 dir = StartPoint - endPoint;
        // Starts 30% of the way back toward point 0; with point 0 at (10,0,0) and the stop at
        // (0,0,0), the car appears at (3,0,0).
        StartPoint = endPoint + dir * 0.3f;
        mbusTransform.position = StartPoint;
        mbusTransform.LookAt(endPoint);
        mbusTransform.DOMove(endPoint, mSmallCarRunTime).SetEase(Ease.Linear);
        // Returned so the caller can wait for the arrival.
        smallRunTime = this.mSmallCarRunTime;
        // SmallCar.Init runs only when the prefab carries that component.
        if (mBus.GetComponent<SmallCar>()!=null)
        {
            mBus.GetComponent<SmallCar>().Init();
        }
    }

    public void CreatCar()
    {
    }
}
