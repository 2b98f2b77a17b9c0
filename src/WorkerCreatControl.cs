/*
 * Spawns workers and sends them home by bus, driven by reactive state. The constructor subscribes
 * to MyWorkerState and TemporaryWorker. Switching to Working calls GiveWokers or HiringTemporary,
 * which send a bus along three points from the level's BusMovePosInfo, create the workers hidden
 * through GetWorker, and release them one by one after the bus's travel time. Switching to Rest
 * sends a bus to collect the counted workers. GetWorker caches prefabs by type, numbers each
 * instance, and records its WorkerIndexInfo for lookup by GetWorkerIndexInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;


public class WorkerCreatControl : Singlton<WorkerCreatControl>, IWorkCreatControl
{
    /// <summary>
    /// 回收轮训类型工人的状态
    /// </summary>
    public enum WorkerState
    {
        Working,
        Rest,
    }
    /// <summary>
    /// 工人类型
    /// </summary>
    public enum WorkerType
    {
        MyWorker,
        Temporary
    }
    #region 当前工人
    private Transform mWorkerParents;
    /// <summary>
    /// Prefab cache keyed by worker type, filled lazily by GetWorker. A type whose load fails is
    /// not cached, so later calls try Resources.Load again.
    /// </summary>
    Dictionary<int, GameObject> mDic_WorkerType = new Dictionary<int, GameObject>(5);
    /// <summary>
    /// Maps each index from HadCreatWorker to its WorkerIndexInfo; this class only adds entries.
    /// </summary>
    Dictionary<int, WorkerIndexInfo> mDic_index_WorkerIndexinfo = new Dictionary<int, WorkerIndexInfo>(10);
    /// <summary>
    /// 我的工人的当前状态
    /// </summary>
    public ReactiveProperty<WorkerState> MyWorkerState = new ReactiveProperty<WorkerState>(WorkerState.Rest);
    /// <summary>
    /// 临时工的当前状态
    /// </summary>
    public ReactiveProperty<WorkerState> TemporaryWorker = new ReactiveProperty<WorkerState>(WorkerState.Rest);

    /// <summary>
    /// Raised by HiringTemporary by the number hired; the Rest branch of the TemporaryWorker
    /// subscription reads it to size the pickup.
    /// </summary>
    public int WorkingTemproraysCreats;//临时工正在工作的数量
    public Bus TemporaryBus;//临时工的巴士车
    public Bus MyWorkerBus;//工人类型的巴士车

    #endregion

    /// <summary>
    /// The subscriptions are made in the constructor, so MainGame.Instance must already exist when
    /// this singleton is first created.
    /// </summary>
    public WorkerCreatControl()
    {
        MyWorkerStatInit();
    }
    public void Init()
    {
        IDebug.Log("WorkCreatControl.Init");
    }
    /// <summary>
    /// 一个砖垛需要多少个工人
    /// </summary>
    public int WorkerUseOneBrickPile { get { return 20; } }
    /// <summary>
    ///  已经生成的工人的数量
    /// </summary>
    public int HadCreatWorker { get; set; }

    public int MyWorkerWorkings { get; set; }//我的工人正在工作的数量
    /// <summary>
    /// 实例化多个工人 和巴士车 自定义生成时间 和 生成点位
    /// </summary>
    /// <param name="workers"></param>
    public void GiveWokers(int workers, Vector3 creatPoint, float creatTimeDis = 0.4f)
    {

        GameObject bus = WorkerCar.Instance.GetBus(WorkerCar.Instance.mBusPath);
        var busInfo = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BusMovePosInfo;
        var mbus_s = bus.GetComponent<Bus>();

        // The bus starts 30% of the way from point 1 back toward point 0. Example: with point 0 at
        // (10,0,0) and point 1 at (0,0,0), it starts at (3,0,0).
        Vector3 beginToBrickPilePointMoveBus = (UnitTrans.ToPosition(busInfo[0].MPosition) - UnitTrans.ToPosition(busInfo[1].MPosition)) * 0.3f;


        // The workers are passed as the second count here, whereas the recall calls pass their
        // count first. The out value times is the travel duration, used below to delay the
        // drop-off.
        mbus_s.DataSetting(0, workers, new Vector3[] { beginToBrickPilePointMoveBus + UnitTrans.ToPosition(busInfo[1].MPosition), UnitTrans.ToPosition(busInfo[1].MPosition), UnitTrans.ToPosition(busInfo[2].MPosition) },out float times);//将他设置为下班状态

        // Counted at once, before any worker appears, so a recall during the bus ride already
        // includes these workers.
        MyWorkerWorkings += workers;//增加正在注入炼钢炉的数量
        var mList = new List<GameObject>(workers);
        for (int i = 0; i < workers; i++)
        {
            var worker = GetWorker(1);
            // Workers are instantiated now but stay inactive until their own drop-off timer fires.
            worker.gameObject.SetActive(false);

            mList.Add(worker);
        }

        // Waits the bus travel time plus 0.5 s before starting the staggered release.
        Observable.Timer(TimeSpan.FromSeconds(times+0.5f)).Subscribe(_ =>//等他去到炼钢炉门口
        {
            for (int i = 0; i < mList.Count; i++)
            {
                // Copying i into count gives each timer closure its own index. A C# for loop
                // shares one i, so capturing it directly would make every callback see the final
                // value.
                int count = i;
                // The delay is count*creatTimeDis/SpeedRotio. Example: with 0.4 s and SpeedRotio
                // 2, the worker at count 2 appears 0.4 s after the first.
                Observable.Timer(TimeSpan.FromSeconds(count * creatTimeDis / Singlton<MainGame>.Instance.WorkerSpeedControl.SpeedRotio)).Subscribe(_1 =>//间隔生成
                {
                    // A destroyed worker compares equal to null under Unity's overloaded ==. The
                    // bus still gets one PeopleGetOffBus call for that worker.
                    if(mList[count]==null)
                    {
                        mbus_s.PeopleGetOffBus();
                        return;
                    }
                    var workerTrans = mList[count].transform;
                    workerTrans.position = creatPoint;
                    workerTrans.gameObject.SetActive(true);
                    workerTrans.GetComponent<Worker>().AutoMove();
                    mbus_s.PeopleGetOffBus();
                   
                });
            }

        });
    }
    /// <summary>
    /// 给一个工人
    /// </summary>
    public void GiveOneWorker(Vector3 creatPoint)
    {
        MyWorkerWorkings++;

        // This path uses WorkerCar's own bus calls instead of a Bus from GetBus, and it creates
        // the worker only when the timer fires.
        WorkerCar.Instance.Bus_PullIn(1, out float times);

        Observable.Timer(TimeSpan.FromSeconds(times)).Subscribe(_ =>
        {
            var workerTrans = GetWorker(1).transform;
            workerTrans.position = creatPoint;
            workerTrans.GetComponent<Worker>().AutoMove();
            WorkerCar.Instance.Bus_GetOff();
        });
    }
    /// <summary>
    /// 获取工人
    /// </summary>
    /// <param name="workerType"></param>
    /// <returns></returns>
    public GameObject GetWorker(int workerType = 1)
    {
        var _tryG = mDic_WorkerType.TryGet(workerType);
        // A null result means this type's prefab is not cached yet.
        if (_tryG == null)//生成一个工人我就可以拿着这个资源去取了
        {
            // Only types 1 and 2 map to a resource path; any other type leaves _tryG null and logs
            // the error.
            switch (workerType)
            {
                case 1:
                    _tryG = Resources.Load<GameObject>("Worker/Worker");
                    break;
                case 2:
                    _tryG = Resources.Load<GameObject>("Worker/Worker_Temporary");
                    break;
            }
            if (_tryG == null)
            {
                IDebug.LogError("查找不到该类型资源:" + workerType);
            }
            else
            {
                mDic_WorkerType.Add(workerType, _tryG);
            }
        }
        if (mWorkerParents == null)
        {
            // The shared parent is created on first use and reused for every later worker.
            mWorkerParents = new GameObject("WorkersParents").transform;
        }

        // Incremented before it is used, so indexes start at 1 and each call gets a new one.
        HadCreatWorker++;

        var workerG = GameObject.Instantiate<GameObject>(_tryG,mWorkerParents);
        int brickPilePointIndex = 1;
        var mWorkerIndexInfo = workerG.GetComponent<WorkerIndexInfo>();
        if (mWorkerIndexInfo == null)
        {
            mWorkerIndexInfo = workerG.AddComponent<WorkerIndexInfo>();
        }
        mWorkerIndexInfo.Index = HadCreatWorker;
        // The ContainsKey guard avoids the exception Dictionary.Add throws on a duplicate key,
        // which can arise because HadCreatWorker has a public setter.
        if (!mDic_index_WorkerIndexinfo.ContainsKey(HadCreatWorker))
            mDic_index_WorkerIndexinfo.Add(HadCreatWorker, mWorkerIndexInfo);
        // Every worker is assigned pile path 1 here, and AllMovePathIndex is not set.
        mWorkerIndexInfo.BrickPilePointIndex = brickPilePointIndex;
        if (workerType == 1)//只有自己的才会换皮肤
        {
            if (GameDataMgr.Simple.Data.SkinGet == true)
            {
                Singlton<MainGame>.Instance.UpdateUsingSkipType(workerG.transform, SkipMgr.SkipType.DianWan);
            }
        }
        return workerG;
    }
    /// <summary>
    /// 通过工人的序列标记 寻找对应的工人自己相关信息
    /// </summary>
    /// <returns></returns>
    public WorkerIndexInfo GetWorkerIndexInfo(int workerindex)
    {
        return mDic_index_WorkerIndexinfo.TryGet(workerindex);
    }

    #region 临时工

    /// <summary>
    /// 雇佣N个临时工  外部或事件中心调用 这里自动完成生成工人的功能
    /// </summary>
    public void HiringTemporary(int number, float workerTime)
    {
        Debug.Log("临时工时间:" + workerTime);
        WorkingTemproraysCreats += number;

        int workerType = 2;
        // Temporary workers appear at the first point of movement path 0 of the current level.
        Vector3 startPoint = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).MovePaths(0)[0].Pos;
        var busInfo = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BusMovePosInfo;
        //让巴士车去接工人
        var bus = WorkerCar.Instance.GetBus(WorkerCar.Instance.mBusPath);
        var mbus_s = bus.GetComponent<Bus>();
        // Unlike GiveWokers, this bus runs the full route starting at point 0.
        mbus_s.DataSetting(0, number, new Vector3[] { UnitTrans.ToPosition(busInfo[0].MPosition), UnitTrans.ToPosition(busInfo[1].MPosition), UnitTrans.ToPosition(busInfo[2].MPosition)},out float times);

        List<Transform> mCreatsWorkers = new List<Transform>(number);
        for (int i = 0; i < number; i++)
        {
            var worker = GetWorker(workerType).transform;
            mCreatsWorkers.Add(worker);
            worker.gameObject.SetActive(false);
        }
        float creatTimeDis = 0.4f;
        //巴士到达以后 再过一个临时工生成时间生成工人 给他信息并直接开始工作
        Observable.Timer(TimeSpan.FromSeconds(times)).Subscribe(_ =>
        {
            for (int i = 0; i < number; i++)
            {
                int count = i;
                Observable.Timer(TimeSpan.FromSeconds(count * creatTimeDis / Singlton<MainGame>.Instance.WorkerSpeedControl.SpeedRotio)).Subscribe(_1 =>
                {
                    // The null checks on the worker and on the bus let each callback skip an
                    // object destroyed while it waited.
                    var worker = mCreatsWorkers[count];
                    if (worker != null)
                    {
                        worker.position = startPoint;
                        worker.gameObject.SetActive(true);
                        var Temporary = worker.GetComponent<Temporary>();
                        Temporary.SetTemporaryInfo(workerTime);
                        Temporary.AutoMove();
                    }
                    if (mbus_s != null)
                    {
                        mbus_s.PeopleGetOffBus();
                    }
                });
            }
        });


        // This timer starts at hiring, not at drop-off, so Rest is set workerTime+0.5 s after the
        // call. That change triggers the recall branch of the TemporaryWorker subscription.
        Observable.Timer(TimeSpan.FromSeconds(workerTime + 0.5f)).Subscribe(_ =>
        {
            TemporaryWorker.Value = WorkerState.Rest;//临时工要安排回收状态了
        });

    }
    /// <summary>
    /// 临时工回收
    /// </summary>
    [System.Obsolete("", true)]
     public void RecycyTemporary()
     {
        IDebug.Log("来接临时工了");
     }
    #endregion
    /// <summary>
    /// 判断我的工人时是否已经下班了
    /// </summary>
    private void MyWorkerStatInit()
    {
        // Any value emitted by IsCompleteBuild, true or false, sets both states to Rest, because
        // the lambda ignores the value.
        MainGame.Instance.IsCompleteBuild.Subscribe(
            value =>
            {
                MyWorkerState.Value = WorkerState.Rest;
                TemporaryWorker.Value = WorkerState.Rest;
            }
            );
        MyWorkerState.Subscribe(
            value =>
            {
                Vector3 startPoint;
                if (value == WorkerState.Working)//生成工人
                {
                    var mapDataMgr = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel);
                    Debug.Log(mapDataMgr == null);
                    startPoint = mapDataMgr.MovePaths(0)[0].Pos;
                    // Spawns as many workers as the saved HaveWorkers count.
                    GiveWokers(GameDataMgr.Simple.Data.HaveWorkers, startPoint);
                }
                else//回收
                {
                    // One bus collects every counted worker and the count is cleared, so a later
                    // Rest does nothing until workers are given again.
                    if (MyWorkerWorkings >= 1)//先计算得有我的工人在工作才能进行计算   不加也是可以的
                    {
                        IDebug.Log("我要休息的工人:" + MyWorkerWorkings);
                        var busInfo = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BusMovePosInfo;
                        Bus bus = WorkerCar.Instance.GetBus(WorkerCar.Instance.mBusPath).GetComponent<Bus>();
                        bus.DataSetting(MyWorkerWorkings, 0, new Vector3[] { UnitTrans.ToPosition(busInfo[0].MPosition), UnitTrans.ToPosition(busInfo[1].MPosition), UnitTrans.ToPosition(busInfo[2].MPosition) }, out float times);//将他设置为下班状态
                        MyWorkerBus = bus;
                        MyWorkerWorkings = 0;
                    }

                }
            }
            );
        TemporaryWorker.Subscribe(
            value =>
            {
                if (value == WorkerState.Working)//生成工人
                {
                    // Each Working value hires 20 temporaries, and their work time shrinks with
                    // speed. Example: SpeedRotio 2 gives 30 s.
                    HiringTemporary(20, 60f / Singlton<MainGame>.Instance.WorkerSpeedControl.SpeedRotio);
                }
                else//回收
                {
                    if (WorkingTemproraysCreats < 1)//先计算得有我的工人在工作才能进行计算   不加也是可以的
                        return;
                    var busInfo = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BusMovePosInfo;
                    Bus bus = WorkerCar.Instance.GetBus(WorkerCar.Instance.mBusPath).GetComponent<Bus>();
                    bus.DataSetting( WorkingTemproraysCreats,0, new Vector3[] { UnitTrans.ToPosition(busInfo[0].MPosition), UnitTrans.ToPosition(busInfo[1].MPosition), UnitTrans.ToPosition(busInfo[2].MPosition) }, out float times);//将他设置为下班状态
                    TemporaryBus = bus;
                }
            }
            );
    }
}
/// <summary>
/// GetWorker adds this component when the prefab lacks it. Index is the same key used in
/// mDic_index_WorkerIndexinfo.
/// </summary>
public class WorkerIndexInfo : MonoBehaviour
{
    public int Index;                         //我的工人序号
    public int BrickPilePointIndex;          //第几个砖垛的路径
    public int[] AllMovePathIndex;           //该路径上面的移动点index
}
