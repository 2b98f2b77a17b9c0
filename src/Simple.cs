/*
 * Holds long-lived player data as one SaveGame object: settings, upgrade levels, coins, guide
 * flags and counters. The current build level and brick index are kept apart in PlayerPrefs. The
 * constructor loads the data, counts the launch and saves right away, so each new Simple counts as
 * one entry into the game.
 */
using BayatGames.SaveGamePro;

using System;

using UnityEngine;

#region 数据结构
[Serializable]
public class SimpleData
{
    public bool IsLoginWexin;
    /// <summary>
    /// Stored as the day from GetTimeSpan_day, while TodayFristEnterGameTime holds the full time of
    /// that day's first entry.
    /// </summary>
    public DateTime FristEnterGameTime;
    public DateTime TodayFristEnterGameTime;
    public int EnterGameDays;
    public int EnterGames;
    public DateTime EnterbackGroudTime;
    public DateTime ExitGameTime;
    public bool IsShowGameLevelClickBtn;
    public bool SkinOrder;
    public DateTime OrderDay;
    public bool SkinGet;
    public int nowDebris;
    public int SignDay;
    public int phonePieces;
    public int AllVideos;
    public int AllGetOrnament;
    public SkipMgr.SkipType UsingSkipType;
    public bool IsShowBuildToolsGuide;
    public bool IsShowedWithdrawGuide;
    public int HasShowLevelInfoGuide;
    public bool IsGiveFreeSpeedUp;
    public int LotterytableFreeRemains;
    /// <summary>
    /// 不会每天刷新
    /// </summary>
    public int OrnametFreeRemains;
    /// <summary>
    /// NonSavable keeps these fixed maximums out of the saved data.
    /// </summary>
    [NonSavable]
    public int OrnamentFreeMax { get; } = 1;
    public int AddCoinFreeRemain ;
    [NonSavable]
    public int AddCoinFreeMax { get; } = 1;

    public bool IsShowGameShareGuide;

    public int TemproraryFreeTimes = 1;
    public int GuideNowStep = 1;
    /// <summary>
    /// 工人一次能放多少块砖
    /// </summary>
    public int WorkerOnceBricks = 1;
    /// <summary>
    /// 工人数量
    /// </summary>
    public int HaveWorkers = 6;
    /// <summary>
    /// 该在第几个工地
    /// </summary>
    public int GameLevel = 1;
    /// <summary>
    /// 收入等级
    /// </summary>
    public int IncomeLevel = 1;
    /// <summary>
    /// 工人等级
    /// </summary>
    public int WokerLevel = 1;
    /// <summary>
    /// 工人速度等级
    /// </summary>
    public int SpeedLevel = 1;
    /// <summary>
    /// 金币数量
    /// </summary>
    public float Coin = 500;
    /// <summary>
    /// 音效开关
    /// </summary>
    public bool SoundSwitch = true;
    /// <summary>
    /// 背景音乐开关
    /// </summary>
    public bool MusicSwitch = true;
    /// <summary>
    /// 震动开关
    /// </summary>
    public bool ShakeSwith = true;
    /// <summary>
    /// 该上第几辆工人车
    /// </summary>
    public int lockNum = 1;
    /// <summary>
    /// 是否第一次生成宝箱
    /// </summary>
    public bool IsFristBox = true;
}
#endregion

#region 数据操作
public class Simple
{
    public const string key = "GameData_Simple_key1";

    /// <summary>
    /// These two values live in PlayerPrefs, outside the SaveGame object, with defaults 1 and 0.
    /// </summary>
    private static string MakingLevelKey = "Simple_MakingLevelkey";
    private static string MakintLevelIndexKey = "Simple_MakintLevelIndexkey";
    public SimpleData Data;
    /// <summary>
    /// 当前打开的是第几个工地
    /// </summary>
    public int MakingLevel
    {
        get => PlayerPrefs.GetInt(MakingLevelKey, 1);
        // The setter writes PlayerPrefs at once and logs the new level.
        set { PlayerPrefs.SetInt(MakingLevelKey, value); IDebug.Log("当前搭建关卡设置:" + value); }
    }

    /// <summary>
    /// 当前打开碑的建造进度
    /// </summary>
    public int MakingBrickIndex
    {
        get => PlayerPrefs.GetInt(MakintLevelIndexKey, 0); 
        set => PlayerPrefs.SetInt(MakintLevelIndexKey, value);
    }

    public Simple()
    {
        LoadData();
    }

    public void LoadData()
    {
        Data = SaveGame.Load<SimpleData>(key);
        var now = GameTime.GameClock.EnterGameTime;
        // A fresh save counts its first day here. Its TodayFristEnterGameTime equals now, so the
        // day check below doesn't count that day again.
        if (Data==null)
        {
            Data = new SimpleData();
            Data.FristEnterGameTime = now.GetTimeSpan_day();
            Data.EnterGameDays++;
            Data.TodayFristEnterGameTime = now;
        }
        //如果登录游戏那天不是上次当天，刷新数据
        if (now.GetTimeSpan_day()!= Data.TodayFristEnterGameTime.GetTimeSpan_day())
        {
            // Days are compared after GetTimeSpan_day. A launch on the next calendar day adds one
            // to EnterGameDays, while a second launch on the same day adds nothing.
            Data.TodayFristEnterGameTime = now;
            Data.EnterGameDays++;
        }
        // Counts every load, including the first.
        Data.EnterGames++;
        // Saves right away so the counters persist even if the game exits before any other save.
        SaveData();
    }

    public void SaveData()
    {
        IDebug.Log("Simplet数据储存");
        SaveGame.Save<SimpleData>(key, Data);
    }
}
#endregion
