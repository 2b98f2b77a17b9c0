/*
 * Keeps per-day data that starts over each calendar day, stored under its own SaveGame key. The
 * constructor loads it and subscribes to the game clock. When a new day reaches hour
 * DayAutoUpdateTime, it reloads and pulses IsResetData.
 */
using BayatGames.SaveGamePro;

using System;

using UniRx;

using UnityEngine;

public class ComplexData_Day
{
    public System.DateTime InitTime;
}
public class Complex_Day : IData
{
    public ComplexData_Day Data;

    public string LocalKey => "Complex_day_key";

    public int DayAutoUpdateTime => 0;

    public ReactiveProperty<bool> IsResetData { get; set; } = new ReactiveProperty<bool>(false);

    public Complex_Day()
    {
        Init();
    }
    public void Init()
    {
        LoadData();
        GameTime.GameClock.NowTimeListening.Subscribe(value =>
        {
            if (!value.IsSameDay(Data.InitTime) && value.Hour == this.DayAutoUpdateTime)
            {
                LoadData();
                // Setting true and then back to false lets subscribers see a true notification and
                // leaves the property able to change again at the next reset.
                this.IsResetData.Value = true;
                this.IsResetData.Value = false;
            }
        });
    }

    public void LoadData()
    {
        Data = SaveGame.Load<ComplexData_Day>(LocalKey);
        DateTime now = GameTime.GameClock.NowTime.GetTimeSpan_day();
        if (Data == null)
        {
            Data = new ComplexData_Day();
            Data.InitTime = now;
            return;
        }
        // A save from any earlier day is discarded and replaced by fresh data stamped with today.
        if (Data.InitTime != now)
        {
            Data = new ComplexData_Day();
            Data.InitTime = now;
        }
    }

    public void SaveData()
    {
        SaveGame.Save<ComplexData_Day>(LocalKey, Data);
    }
}
