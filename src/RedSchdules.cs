/*
 * Keeps the saved state behind the progress features. LevelRedSchduleData holds a running progress
 * total, a level and per-row withdraw flags; it loads them with SaveGame under fixed keys when
 * built and saves after each change. RedSchduleInfoMgr creates that object on first access and
 * hands out the same instance afterwards. ShareRedSchduleData does the same for the share screen,
 * adds a daily record that resets on a new calendar day, and pushes each video into the day-reward
 * data. ShareConfigInfoMgr reads share table rows and computes the next progress value.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Collections.Generic;
using EasyExcelGenerated;
using System;
using DG.Tweening;
using BayatGames.SaveGamePro;

/// <summary>
/// 本地红包进度数据
/// </summary>
public class LevelRedSchduleData : IRedSchdule<RedSchduleTabel>
{
    #region 本地红包进度数据类
    /// <summary>
    /// 本地数据
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// 现有进度
        /// </summary>
        public float Schdule = 0;
        /// <summary>
        /// 解锁当前是几级
        /// </summary>
        public int Level = 0;
    }


    /// <summary>
    /// dic本地数据
    /// </summary>
    public class DicData
    {
        /// <summary>
        /// 是否已领取
        /// </summary>
        public Dictionary<int, bool> Dic_IsGetReward;
    }
    #endregion
    /// <summary>
    /// Both objects are filled by InitData in the constructor, so the other members use them
    /// without null checks.
    /// </summary>
    public CommonData MCommonData;
    public DicData MDicData;
    /// <summary>
    /// 红包进度
    /// </summary>
    public string LocalCommonDataKey { get { return "RedSchduleLocalCommonDatakey"; } }
    /// <summary>
    /// 红包提现数据
    /// </summary>
    public string DicDataKey { get { return "RedSchduleDicDataKey"; } }
    public DateTime EnterGameTime { get; set; }
    /// <summary>
    /// This mirrors MCommonData.Schdule; AddSchdule sets both, so subscribers see each change.
    /// </summary>
    public ReactiveProperty<float> NowSchdule { get; set; } = new ReactiveProperty<float>();

    public LevelRedSchduleData()
    {
        InitData();
        NowSchdule.Value = MCommonData.Schdule;
    }
    /// <summary>
    /// 增加进度
    /// </summary>
    /// <param name="value"></param>
    public void AddSchdule(float value)
    {
        // The value is added to the running total, which is saved at once.
        float nowvalue = MCommonData.Schdule + value;
        MCommonData.Schdule = nowvalue;
        this.NowSchdule.Value = nowvalue;
        SaveCommonData();
    }
    /// <summary>
    /// 修改等级
    /// </summary>
    /// <param name="value"></param>
    public void UpdateLevel(int value)
    {
        // The panel compares this level with each row's conditions value to decide whether the row
        // is locked.
        MCommonData.Level = value;
        SaveCommonData();
    }
    /// <summary>
    /// 获取进度
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public float GetSchdule(int index)
    {
        float nowvalue = MCommonData.Schdule;
        // Each table row covers one 100-point band of the total, from (index-1)*100 to index*100.
        // With a total of 250, row 2 returns 1, row 3 returns 0.5 and row 4 returns 0. A total of
        // exactly 200 gives row 2 a percent of 100, and so also 1.
        if (nowvalue > index * 100)
        {
            return 1;
        }
        else
        {
            float percent = nowvalue - (index - 1) * 100;
            if (percent > 0)
            {
                return percent / 100;
            }
            else
            {
                return 0;
            }
        }
    }
    public void GetJsonData()
    {
    }

    public List<RedSchduleTabel> GetTabelAllInfo()
    {
        return EasyExcelExtension.EffDataMgr.GetList<RedSchduleTabel>();
    }

    public RedSchduleTabel GetTabelInfo(int key)
    {
        return EasyExcelExtension.EffDataMgr.Get<RedSchduleTabel>(key);
    }

    public void InitData()
    {
        // A missing save yields null and falls back to the defaults of progress 0 and level 0.
        MCommonData = SaveGame.Load<CommonData>(LocalCommonDataKey);
        if (MCommonData == null)
        {
            MCommonData = new CommonData();
        }
        MDicData = SaveGame.Load<DicData>(DicDataKey);
        if (MDicData == null)
        {
            // A fresh DicData leaves its dictionary null, so the dictionary is created here.
            MDicData = new DicData();
            MDicData.Dic_IsGetReward = new Dictionary<int, bool>();
        }
    }

    public void SaveData()
    {
        SaveCommonData();
        SaveDicData();
    }

    public void SaveCommonData()
    {
        SaveGame.Save(LocalCommonDataKey, MCommonData);
    }

    public void SaveDicData()
    {
        SaveGame.Save(DicDataKey, MDicData);
    }

    public void UpdateWithdrawInfo(int key, bool isWithdrawed)
    {
        // A key already marked true is left as it is and only a warning is logged. Otherwise the
        // entry is set and saved at once.
        MDicData.Dic_IsGetReward.TryGetValue(key, out var v);
        if (v)
        {
            RedSchduleTabel info = GetTabelInfo(key);
            IDebug.LogWarning("该项已经提现过了,请检查逻辑:" + info.linesId);
            return;
        }
        MDicData.Dic_IsGetReward[key] = isWithdrawed;
        SaveDicData();
    }

    public bool IsWithdrawed(int key)
    {
        // A row with no entry counts as not withdrawn.
        bool isWithdrawed = false;
        MDicData.Dic_IsGetReward.TryGetValue(key, out isWithdrawed);
        return isWithdrawed;
    }
}
/// <summary>
/// 红包进度数据管理类
/// </summary>
public class RedSchduleInfoMgr
{
    private static LevelRedSchduleData mRedSchdule;
    public static LevelRedSchduleData RedSchdule
    {
        get
        {
            // The constructor loads the saved data, so the first access reads from storage.
            if (mRedSchdule == null)
            {
                mRedSchdule = new LevelRedSchduleData();
            }
            return mRedSchdule;
        }
    }
}

public class ShareRedSchduleData: Singlton<ShareRedSchduleData>
{
    #region Data
    public class CommonData
    {
        /// <summary>
        /// 看视频的次数
        /// </summary>
        public int Videos = 0;
        /// <summary>
        /// 每日进度
        /// </summary>
        public DayData MDaydata;
    }
    /// <summary>
    /// 每日进度
    /// </summary>
    public class DayData
    {
        /// <summary>
        /// 上一次刷新时间
        /// </summary>
        public DateTime LastUpdateTime;
        /// <summary>
        /// 今日看到的内容随机保存
        /// </summary>
        public string TodayRandomValue;
        /// <summary>
        /// 考察视频还有几次=实际次数-已看次数
        /// 次数限制刷新到20次
        /// </summary>
        public int RemainVideos = 20;
        public int MaxVideos = 20;
    }

    /// <summary>
    /// DicData
    /// </summary>
    public class DicData
    {
        /// <summary>
        /// Holds withdraw flags keyed by the share table's Index.
        /// </summary>
        public Dictionary<int, bool> Dic_index_isWithdraw;
    }
    public CommonData mCommonData;
    private DicData mDicData;
    #endregion

    #region DataKey
    /// <summary>
    /// 红包进度
    /// </summary>
    public string LocalCommonDataKey { get { return "ShareRedSchduleData_LocalCommonDataKey"; } }
    /// <summary>
    /// 红包提现数据
    /// </summary>
    public string DicDataKey { get { return "ShareRedSchduleData_DicDataKey"; } }
    /// <summary>
    /// 进入游戏的时间,用于一天刷新第一次进入游戏
    /// </summary>
    public DateTime EnterGameTime { get; set; }
    #endregion
    /// <summary>
    /// Panel 刷新接口
    /// </summary>
    public ReactiveProperty<bool> PanelNeedUpdate = new ReactiveProperty<bool>();

    /// <summary>
    /// Construction loads the data, applies the daily reset and saves at once.
    /// </summary>
    public ShareRedSchduleData()
    {
        InitData();
    }
    public void Init()
    {
    }

    #region 可能需要重新写的逻辑
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        #region 普通数据
        // The entry time is taken once here and compared with the saved day to decide whether to
        // reset.
        EnterGameTime = GameTime.GameClock.NowTime;
        //1.先加载文件
        mCommonData = SaveGame.Load<CommonData>(LocalCommonDataKey);
        if (mCommonData == null)
        {
            mCommonData = new CommonData();
        }
        if (mCommonData.MDaydata == null)
        {
            //刷新当日数据
            mCommonData.MDaydata = new DayData();
            mCommonData.MDaydata.LastUpdateTime = EnterGameTime;
            mCommonData.MDaydata.TodayRandomValue = RedSchduleVirtual.TodayGetInfo();
        }
        else
        {
            //日期不如上一次日期,则进行刷新数据操作
            DateTime lastTime = mCommonData.MDaydata.LastUpdateTime;
            // The record resets when the year, month or day of now is greater than the saved one.
            // For example, saved 31 March and now 1 April gives month 4 > 3, so a new DayData with
            // 20 remaining videos and a freshly rolled amount replaces the old one.
            if (EnterGameTime.Year > lastTime.Year || EnterGameTime.Month > lastTime.Month || EnterGameTime.Day > lastTime.Day)
            {
                //刷新当日数据
                mCommonData.MDaydata = new DayData();
                mCommonData.MDaydata.LastUpdateTime = EnterGameTime;
                mCommonData.MDaydata.TodayRandomValue = RedSchduleVirtual.TodayGetInfo();
            }
        }
        #endregion
        #region redschdule dic
        //1.先加载文件
        mDicData = SaveGame.Load<DicData>(DicDataKey);
        if (mDicData == null)
        {
            mDicData = new DicData();
            mDicData.Dic_index_isWithdraw = new Dictionary<int, bool>();
        }
        #endregion
        // Saving here writes any reset or newly created defaults back right away.
        SaveData();
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        SaveCommonData();
        SaveDicData();
    }
    /// <summary>
    /// 保存dic数据
    /// </summary>
    public void SaveCommonData()
    {
        SaveGame.Save(LocalCommonDataKey, mCommonData);
    }
    /// <summary>
    /// 保存dic数据
    /// </summary>
    public void SaveDicData()
    {
        SaveGame.Save(DicDataKey, mDicData);
    }


    /// <summary>
    /// 更新红包提现数据信息
    /// </summary>
    /// <param name="key"></param>
    /// <param name="isWithdrawed"></param>
    public void UpdateWithdrawInfo(int key, bool isWithdrawed)
    {
        if (mDicData.Dic_index_isWithdraw.ContainsKey(key))
        {
            //设置保存状态
            mDicData.Dic_index_isWithdraw[key] = isWithdrawed;
        }else
        {
            mDicData.Dic_index_isWithdraw.Add(key, isWithdrawed);
        }
        SaveDicData();
        // ReactiveProperty only notifies when its value changes, so dropping to false first makes
        // the true assignment fire even if it was already true.
        PanelNeedUpdate.Value = false;//如果不加的话不会刷新
        PanelNeedUpdate.Value = true;
    }

    public bool UpdateWithdrawInfo(string withdrawKey)
    {
        bool isTrue = false;
        // This is a linear search: only the first row with this WithdrawKey is marked, and false
        // means no row matched.
        var mList = ShareConfigInfoMgr.GetInfoList();
        foreach (var mItem in mList)
        {
            if (mItem.WithdrawKey == withdrawKey)
            { 
                //很重要
                UpdateWithdrawInfo(mItem.Index, true);
                isTrue = true;
                break;
            }
        }
        return isTrue;
    }

    /// <summary>
    /// 通过key获取对应的提现信息
    /// </summary>
    /// <returns><c>true</c>, if withdrawed was ised, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
    public bool IsWithdrawed(int key)
    {
        bool isWithdrawed;
        // A missing key leaves the out value at false.
        mDicData.Dic_index_isWithdraw.TryGetValue(key, out isWithdrawed);
        return isWithdrawed;
    }

    /// <summary>
    /// 更新视频进度
    /// </summary>
    public void AddVideoNumbers(int addvalue)
    {
        // Counts one video: one fewer remaining today and one more in total, after which progress
        // is recomputed and the data saved.
        mCommonData.MDaydata.RemainVideos--;
        mCommonData.Videos++;
        UpdateSchdule(mCommonData.Videos);
        SaveCommonData();
    }
    public void AddVideoNumbers(int addvalue,out int nowValue)
    {
        // A zero or negative amount changes nothing but still reports the total and saves. For
        // example, Videos 4 and addvalue 2 give 6, and RemainVideos drops by 2.
        if (addvalue>0)
        {
            mCommonData.MDaydata.RemainVideos -= addvalue;
            mCommonData.Videos += addvalue;
            UpdateSchdule(mCommonData.Videos);
        }        
        nowValue = mCommonData.Videos;
        SaveCommonData();
    }


    /// <summary>
    /// 更新进度
    /// </summary>
    /// <param name="videos">Videos.</param>
    private void UpdateSchdule(int videos)
    {
        ProfilerSample.BeginSample("UI_DayRewardData");
        //更新进度
        UIDayReward.UI_DayRewardData.Init();
        List<float> mKeys = UIDayReward.UI_DayRewardData.Data.GetPanelAllUseWithrawValue();
        foreach (var mInfo in mKeys)
        {
            bool isTrue;
            float mWithdrawedValue;
            string request;
            
            // The first call, with 0, reads back the entry's flag, withdrawn value and request
            // key; entries whose flag comes back true are skipped.
            UIDayReward.UI_DayRewardData.Data.UpdateInfo(mInfo , 0, out isTrue, out mWithdrawedValue, out request);
            if (isTrue)
                continue;
            //增加进度
            float addvalue = UIDayReward.UI_DayRewardData.ExcelConfig.GetSchdule(request, mWithdrawedValue);
            //设置进度
            UIDayReward.UI_DayRewardData.Data.UpdateInfo(request, mWithdrawedValue + addvalue, false);
        } 
        ProfilerSample.EndSample();

        // The day-reward data is saved once after the loop, and then the panel flag is pulsed in
        // the same way as in UpdateWithdrawInfo.
        UIDayReward.UI_DayRewardData.Data.SaveData();

        PanelNeedUpdate.Value = false;//如果不加的话不会刷新
        PanelNeedUpdate.Value = true;

        ProfilerSample.BeginSample("SaveDicData");
        SaveDicData();
        ProfilerSample.EndSample();
    }
    #endregion
 
    /// <summary>
    /// 获取某一个提现项目的进度值
    /// </summary>
    /// <returns>The now schdule.</returns>
    /// <param name="key">Key.</param>
    public float GetNowSchdule(int key)
    {
        return 0;
    }
}

/// <summary>
/// 配置表信息管理类
/// </summary>
public class ShareConfigInfoMgr
{
    public static ShareRedSchdule GetInfo(int key)
    {
        return EasyExcelExtension.EffDataMgr.Get<ShareRedSchdule>(key);
    }
    public static List<ShareRedSchdule> GetInfoList()
    {
        return EasyExcelExtension.EffDataMgr.GetList<ShareRedSchdule>();
    }

    /// <summary>
    /// 根据key获取增加的进度值
    /// </summary>
    /// <returns>The add schdule.</returns>
    /// <param name="key">Key.</param>
    /// <param name="index">Index.</param>
    public static float GetAddSchdule(int key, int index, float nowSchdule)
    {
        ShareRedSchdule mInfo = GetInfo(key);
        float mvalue = 0;
        // Returns the new total, not the increment. With AddSchdule 2, Times 3, Number 5,
        // LastNumber 10 and nowSchdule 40: index 3 gives 46, index 7 gives 42, and index 12 gives
        // 40.01. At 99 or above with Last set to 1, the value stays as it is.
        if (nowSchdule >= 99 && mInfo.Last == 1)
        {
            mvalue = nowSchdule;
        }
        else if (mInfo.Number == 0)
        {
            mvalue = mInfo.AddSchdule + nowSchdule;
        }
        else if (index <= mInfo.Number)
        {
            mvalue = mInfo.AddSchdule * mInfo.Times + nowSchdule;
        }
        else if (index <= mInfo.LastNumber)
        {
            mvalue = mInfo.AddSchdule + nowSchdule;
        }
        else
        {
            mvalue = 0.01f + nowSchdule;
        }
        // Every branch is capped at 99.8; for example, 98.9 plus 2 gives 99.8.
        if(mvalue > 99.8f)
		{
            mvalue = 99.8f;
        }
        return mvalue;
    }
}
