/*
 * Keeps daily counters (lottery turns, sign-in, videos watched, withdrawals) that start over each
 * day, under their own SaveGame key. The constructor loads them and subscribes to the game clock.
 * A new day reached while the game runs also resets them and pulses IsResetData.
 */
using BayatGames.SaveGamePro;

using System;

using UniRx;

using UnityEngine;

public class SimpleData_Day
{
    /// <summary>
    /// Day stamp of this data, compared with today's date on load.
    /// </summary>
    public DateTime InitTime;
    /// <summary>
    /// 抽奖次数，每天刷新
    /// </summary>
    public int TurnTimes = 10;
    public bool canSign = true;
    /// <summary>
    /// 今天看了几次视频
    /// </summary>
    public int DayVideos;
    /// <summary>
    /// 今天看了几次视频得到的皮肤
    /// </summary>
    public int DayGetOrnament;
    /// <summary>
    /// 建造工具是否赠送免费使用，每天一次
    /// </summary>
    public bool BuildToolIsGiveFreeVideo;

    /// <summary>
    /// Like the other initializers, this default comes back whenever the data is recreated for a
    /// new day.
    /// </summary>
    public int RemainsWtidraw = 3;
}
public class Simple_Day : IData
{
    public SimpleData_Day Data;

    public string LocalKey => "Simple_day_key";

    public int DayAutoUpdateTime => 0;
    public ReactiveProperty<bool> IsResetData { get;set; } = new ReactiveProperty<bool>(false);


    public Simple_Day()
    {
        Init();
    }
    public void Init()
    {
        LoadData();
        GameTime.GameClock.NowTimeListening.Subscribe(value =>
        {
            // At the reset hour, data of another day is reloaded: LoadData starts today's data.
            if (!value.IsSameDay(Data.InitTime) && value.Hour == this.DayAutoUpdateTime)
            {
                LoadData();
                // True then false, so each reset notifies subscribers even though a
                // ReactiveProperty only emits on change.
                this.IsResetData.Value = true;
                this.IsResetData.Value = false;
            }
        });
    }

    public void LoadData()
    {
        Data = SaveGame.Load<SimpleData_Day>(LocalKey);
        DateTime now = GameTime.GameClock.NowTime.GetTimeSpan_day();
        if (Data == null)
        {
            Data = new SimpleData_Day();
            Data.InitTime = now;
            // Fresh initializations and day resets are counted apart with an analytics counter.
            UmengDisMgr.Instance.CountOnNumber("LocalDayData", "init");
            return;
        }
        if (Data.InitTime != now)
        {
            Data = new SimpleData_Day();
            Data.InitTime = now;
            UmengDisMgr.Instance.CountOnNumber("LocalDayData", "Reset");
        }
    }

    public void SaveData()
    {
        SaveGame.Save<SimpleData_Day>(LocalKey, Data);
    }
}
