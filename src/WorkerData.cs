/*
 * Mirrors the saved worker settings in static ReactiveProperty fields: jump type, bricks per
 * placement, move speed and tool. Whenever any of them changes, the whole record is written back
 * to SaveGame. Init must run first; it loads or creates the record, copies it into the properties
 * and then subscribes.
 */
using BayatGames.SaveGamePro;

using EasyExcelGenerated;

using UniRx;

using UnityEngine;

public class WorkerData
{
    #region 属性
    /// <summary>
    /// 使用的跳跃方式
    /// </summary>
    public static ReactiveProperty<int> UsingSkipType = new ReactiveProperty<int>(0);

    /// <summary>
    /// 工人一次能放多少个
    /// </summary>
    public static ReactiveProperty<int> WorkerBrickNumbers = new ReactiveProperty<int>();

    /// <summary>
    /// 工人速度
    /// </summary>
    public static ReactiveProperty<int> WorkerMoveSpeed = new ReactiveProperty<int>();

    /// <summary>
    /// 工人工具
    /// </summary>
    public static ReactiveProperty<int> UsingToolType = new ReactiveProperty<int>();
    #endregion
    #region 数据
    
    private const string Localkey = "WorkerData_Localkey";
    public static WorkerDataInfo DataInfo;
    #endregion

    #region 方法

    public static void Init()
    {
        LoadLocalData();
        // Values are copied before subscribing. Subscribing to a ReactiveProperty delivers its
        // current value, so each subscription also saves once right away.
        PropertyInit();
    }

    public static void LoadLocalData()
    {
        DataInfo = SaveGame.Load<WorkerDataInfo>(Localkey);
        if (DataInfo == null)
        {
            DataInfo = new WorkerDataInfo();
        }
    }

    public static void SaveLocalData()
    {
        SaveGame.Save<WorkerDataInfo>(Localkey, DataInfo);
    }

    /// <summary>
    /// 属性初始化
    /// </summary>
    static void PropertyInit()
    {
        // Each call adds another set of subscriptions, so running Init again would save more than
        // once on every change.
        UsingSkipType.Value = DataInfo.SkipType;
        WorkerBrickNumbers.Value = DataInfo.WorkerBrickNumbers;
        WorkerMoveSpeed.Value = DataInfo.WorkerMoveSpeed;
        UsingToolType.Value = DataInfo.toolType;

        //监听
        UsingSkipType.Subscribe((value) =>
        {
            DataInfo.SkipType = value;
            SaveLocalData();
        });
        WorkerBrickNumbers.Subscribe((value) =>
        {
            DataInfo.WorkerBrickNumbers = value;
            SaveLocalData();
        });
        WorkerMoveSpeed.Subscribe((value) =>
        {
            DataInfo.WorkerMoveSpeed = value;
            SaveLocalData();
        });
        UsingToolType.Subscribe((value) =>
        {
            DataInfo.toolType = value;
            SaveLocalData();
        });
    }
    #endregion
}
public class WorkerDataInfo
{
    public int toolType;
    public int SkipType;
    public int WorkerBrickNumbers;
    /// <summary>
    /// A new record starts with speed 1 and the other values at 0.
    /// </summary>
    public int WorkerMoveSpeed = 1;
}
