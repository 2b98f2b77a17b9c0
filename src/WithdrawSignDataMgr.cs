/*
 * Keeps the state of a daily check-in feature and saves it with SaveGame under two keys. One
 * record holds a chain of 15 daily tasks, one unlocked per day, and is rebuilt from day 1 when a
 * day is skipped, when the clock goes backwards, or when yesterday's task was left unfinished. The
 * other record holds seven payout milestones keyed by consecutive check-in days. Game code reports
 * progress through UpdateData and SetTypeData, which only touch the currently unlocked task. The
 * panel reads both lists and calls CompleteWithdraw and UpdateTaskinfo when a milestone is reached
 * or claimed, and the shared instance loads both records when first accessed.
 */
using System;
using System.Collections.Generic;
using BayatGames.SaveGamePro;
using UnityEngine;

public class WithdrawSignDataMgr
{
    #region 打卡逻辑
    private static WithdrawSignDataMgr mInstance;

    public const string LocalKey = "WithdrawSignDataMgr_Localkey";//本地储存key
    private Data mData;
    /// <summary>
    /// Daily tasks use the first five values, and Days is used by the payout milestones built in
    /// LoadWithdrawData. UpdateData and SetTypeData ignore a call whose type differs from the
    /// current task's type.
    /// </summary>
    public enum Type
    {
        LuckTabble,//幸运转盘
        AirbubbleRed,//领取气泡红包
        WorkerLv,//工人等级
        EarnLv,//赚钱等级
        SpeedLv,//速度等级
        Days,//领取提现
    }

    /// <summary>
    /// Creates the shared manager on first access, and that construction runs both loads.
    /// </summary>
    public static WithdrawSignDataMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new WithdrawSignDataMgr();
            }
            return mInstance;            
        }
    }

    public WithdrawSignDataMgr()
    {
        InitData();
    }
    /// <summary>
    /// base key
    /// </summary>
    private string baseWithdrawkey = "WithdrawSign_key_";
    private void InitData()
    {
        LoadData();
        LoadWithdrawData();
    }
    /// <summary>
    /// Runs on each construction and decides whether the check-in chain continues, advances or
    /// starts over, by comparing today with the last recorded day.
    /// </summary>
    private void LoadData()
    {
        mData = SaveGame.Load<Data>(LocalKey);
        // This is a day-granular value; it is compared with the stored DateTime fields below and
        // subtracted from them.
        var nowtime = GameTime.GameClock.NowTime.GetTimeSpan_day();


        // A missing record and a clock earlier than the last recorded day both start a new chain
        // on day 1.
        if (mData == null|| nowtime < mData.LastEnterTime)
        {
            mData = new Data();
            mData.FristEnterTime = nowtime;
            mData.LastEnterTime = nowtime;
            // Task 1 is unlocked first, and the keys 1 to 15 double as day numbers.
            mData.UnLockTask = 1;
            mData.mDic_config = new Dictionary<int, Info>(15);
            // Only tasks 1 to 3 receive a payout key; the rest use the constructor that leaves
            // WithdrawKey null.
            mData.mDic_config.Add(1, new Info(Type.LuckTabble, "使用三次幸运转盘", 0, 3, 0.3f, baseWithdrawkey + 1));
            mData.mDic_config.Add(2, new Info(Type.AirbubbleRed, "领取五个气泡红包", 0, 5, 0.3f, baseWithdrawkey + 2));
            mData.mDic_config.Add(3, new Info(Type.WorkerLv, "工人等级达到60级", 0, 60, 0.3f, baseWithdrawkey + 3));
            mData.mDic_config.Add(4, new Info(Type.EarnLv, "收益等级达到60级", 0, 60, 0.5f));
            mData.mDic_config.Add(5, new Info(Type.SpeedLv, "速度等级达到60级", 0, 60, 0.5f));
            mData.mDic_config.Add(6, new Info(Type.WorkerLv, "工人等级达到100级", 0, 100, 0.5f));
            mData.mDic_config.Add(7, new Info(Type.EarnLv, "收益等级达到100级", 0, 100, 0.5f));
            mData.mDic_config.Add(8, new Info(Type.SpeedLv, "速度等级达到100级", 0, 100, 0.5f));
            mData.mDic_config.Add(9, new Info(Type.WorkerLv, "工人等级达到200级", 0, 200, 0.5f));
            mData.mDic_config.Add(10, new Info(Type.EarnLv, "收益等级达到200级", 0, 200, 0.5f));
            mData.mDic_config.Add(11, new Info(Type.SpeedLv, "速度等级达到200级", 0, 200, 0.5f));
            mData.mDic_config.Add(12, new Info(Type.WorkerLv, "工人等级达到500级", 0, 500, 0.5f));
            mData.mDic_config.Add(13, new Info(Type.EarnLv, "收益等级达到500级", 0, 500, 0.5f));
            mData.mDic_config.Add(14, new Info(Type.SpeedLv, "速度等级达到500级", 0, 500, 0.5f));
            mData.mDic_config.Add(15, new Info(Type.SpeedLv, "速度等级达到1000级", 0, 1000, 0.5f));
            // DaysIndex mirrors the dictionary key, so task 4 reports day 4.
            foreach (var item in mData.mDic_config)
            {
                item.Value.DaysIndex = item.Key;
            }
            SaveData();
        }
        else if(nowtime != mData.LastEnterTime)
        {
            // Runs only when a new day began. A difference of exactly one day continues the chain;
            // any larger gap deletes the record and reloads, which rebuilds it from day 1 when
            // nothing is found under the key.
            if ((nowtime - mData.LastEnterTime).TotalDays == 1)
            {//登录日期是连续的
                var mtask = GetTaskInfo(mData.UnLockTask);
                // Yesterday's task must have reached its target for the chain to advance: for
                // example, task 3 at 60 of 60 unlocks task 4. Otherwise the chain starts over.
                if (mtask.nowValue < mtask.targetValue)
                {
                    IDebug.Log("昨日任务没有完成...");
                    SaveGame.Delete(LocalKey);
                    // After the reload returns, the SaveData call below writes the rebuilt record
                    // once more.
                    LoadData();
                }
                else
                {
                    // Capped at the task count, so once task 15 is reached the chain stays on it.
                    mData.UnLockTask = Math.Min(mData.UnLockTask + 1, mData.mDic_config.Count);
                    // LastEnterTime moves forward here only on an advance; the reset paths set it
                    // through the rebuild instead.
                    mData.LastEnterTime = nowtime;
                }
            }
            else
            {
                SaveGame.Delete(LocalKey);
                LoadData();
            }
            // Reached only on a new day; a second start on the same day leaves the record
            // untouched and unsaved.
            SaveData();
        }
    }

    public WithdrawData mWithdrawData;
    public const string LocalWithdrawKey = "WithdrawSignDataMgr_mWithdrawData";
    /// <summary>
    /// The milestone record is not reset by a date gap. It is created here only when nothing is
    /// saved, and it stays in memory until a claim or a progress update saves it.
    /// </summary>
    private void LoadWithdrawData()
    {
        mWithdrawData = SaveGame.Load<WithdrawData>(LocalWithdrawKey);
        if (mWithdrawData == null)
        {
            mWithdrawData = new WithdrawData();
            // RunningID names the single milestone that IsUnlock reports as open, and it starts at
            // the first one.
            mWithdrawData.RunningID = 1;
            mWithdrawData.mDic_withdrawConfig = new Dictionary<int, Info>(15);
            // Targets are consecutive check-in days: 3, 5, 7, 15, 30, 60 and 120. Only the first
            // three get a payout key, and they reuse the key strings of daily tasks 1 to 3.
            mWithdrawData.mDic_withdrawConfig.Add(1, new Info(Type.Days, "连续打卡3天可领取", 0, 3, 0.3f, baseWithdrawkey + 1));
            mWithdrawData.mDic_withdrawConfig.Add(2, new Info(Type.Days, "连续打卡5天可领取", 0, 5, 0.5f, baseWithdrawkey + 2));
            mWithdrawData.mDic_withdrawConfig.Add(3, new Info(Type.Days, "连续打卡7天可领取", 0, 7, 0.5f, baseWithdrawkey + 3));
            mWithdrawData.mDic_withdrawConfig.Add(4, new Info(Type.Days, "连续打卡15天可领取", 0, 15, 30));
            mWithdrawData.mDic_withdrawConfig.Add(5, new Info(Type.Days, "连续打卡30天可领取", 0, 30, 100));
            mWithdrawData.mDic_withdrawConfig.Add(6, new Info(Type.Days, "连续打卡60天可领取", 0, 60, 200));
            mWithdrawData.mDic_withdrawConfig.Add(7, new Info(Type.Days, "连续打卡120天可领取", 0, 120, 500));
            // ID mirrors the key so that CompleteWithdraw can point RunningID at the following
            // milestone.
            foreach (var item in mWithdrawData.mDic_withdrawConfig)
            {
                item.Value.ID = item.Key;
            }
        }

    }


    private void SaveData()
    {
        SaveGame.Save<Data>(LocalKey, mData);
    }

    private void SaveWithdrawData()
    {
        SaveGame.Save<WithdrawData>(LocalWithdrawKey, mWithdrawData);
    }

    /// <summary>
    /// Has no body, but calling it as Instance.Init() still constructs the manager, which is what
    /// runs both loads.
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// Returns the stored Info itself rather than a copy, so a caller that changes its fields
    /// changes the record written by the next save. An unknown index returns null.
    /// </summary>
    public Info GetTaskInfo(int index)
    {
        Info msign;
        mData.mDic_config.TryGetValue(index, out msign);
        return msign;
    }

    private List<Info> mList = null;

    /// <summary>
    /// Built on the first call and returned as the same list afterwards; it holds the Info objects
    /// of the record that was loaded at that time.
    /// </summary>
    public List<Info> GetAllTaskInfo()
    {
        if (mList == null)
        {
            mList = new List<Info>(mData.mDic_config.Count);
            foreach (var item in mData.mDic_config)
            {
                mList.Add(item.Value);
            }            
        }

        return mList;
    }

    private List<Info> mList_withdraw = null;

    /// <summary>
    /// Cached the same way. The panel stores these same instances as keys of its row map and
    /// refreshes each row from them.
    /// </summary>
    public List<Info> GetAllWithdrawInfo()
    {
        if (mList_withdraw == null)
        {
            mList_withdraw = new List<Info>(mWithdrawData.mDic_withdrawConfig.Count);
            foreach (var item in mWithdrawData.mDic_withdrawConfig)
            {
                mList_withdraw.Add(item.Value);
            }
        }

        return mList_withdraw;
    }
    /// <summary>
    /// 当前打开游戏连续天数
    /// </summary>
    public int ContinuousDays
    {
        get {
            var mtimespan = GameTime.GameClock.NowTime.GetTimeSpan_day();
            var firstTime = mData.FristEnterTime;
            // Gives whole days since the first entry of the current chain: a first day D and today
            // D+2 gives 2. A reset moves FristEnterTime to the reset day.
            return (int)(mtimespan - firstTime).TotalDays;
        }
    }
    /// <summary>
    /// 当前开启的任务
    /// </summary>
    public int NowDaysIndex
    {
        // The 1-based number of the open task, which also counts the day of the chain, since one
        // task unlocks per day up to 15.
        get { return mData.UnLockTask; }
    }

    /// <summary>
    /// The same shape serves daily tasks and payout milestones; daily tasks use DaysIndex, while
    /// milestones use ID together with RunningID.
    /// </summary>
    public class Info
    {
        public int ID;
        public Type mType;
        public int DaysIndex;//第x天
        public string Dir; //描述
        public int nowValue;//当前进度
        public int targetValue;//目标
        public string WithdrawKey;//提现key
        /// <summary>
        /// CompleteWithdraw sets this on a claimed milestone; TodayIsComplete reads it on the open
        /// daily task.
        /// </summary>
        public bool IsWithdrawed;
        public float WithdrawValue;//提现值
        /// <summary>
        /// Leaves WithdrawKey null, and for entries built this way the panel shows a tip instead of
        /// sending a payout request.
        /// </summary>
        public Info(Type mtype, string mdir, int mnow,int mtarget, float withrawValue)
        {
            this.mType = mtype;
            this.Dir = mdir;
            this.nowValue = mnow;
            this.targetValue = mtarget;
            WithdrawValue = withrawValue;
        }
        public Info(Type mtype, string mdir, int mnow, int mtarget, float withrawValue,string mwithdrawkey)
        {
            this.mType = mtype;
            this.Dir = mdir;
            this.nowValue = mnow;
            this.targetValue = mtarget;
            WithdrawKey = mwithdrawkey; 
            WithdrawValue = withrawValue;
        }
    }

    /// <summary>
    /// The saved task-chain record, which is replaced as a whole whenever the chain starts over.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// 第一次进入游戏
        /// </summary>
        public DateTime FristEnterTime;
        /// <summary>
        /// 最后一次进入游戏
        /// </summary>
        public DateTime LastEnterTime;
        /// <summary>
        /// 打卡进度
        /// </summary>
        public int UnLockTask;
        public Dictionary<int, Info> mDic_config;

    }

    /// <summary>
    /// The saved milestone record; RunningID is the milestone id that IsUnlock treats as open.
    /// </summary>
    public class WithdrawData
    {
        public int RunningID;        
        public Dictionary<int, Info> mDic_withdrawConfig;
    }



    /// <summary>
    /// 更新任务
    /// </summary>
    /// <param name="mType"></param>
    public virtual void UpdateData(Type mType)
    {
        // Works on the currently unlocked task only, so progress of any other type is dropped: a
        // wheel spin while a level task is open counts for nothing.
        var mtask_info = GetTaskInfo(NowDaysIndex);
        if (mtask_info.mType != mType)
        {
            return;
        }
        mtask_info.nowValue++;
        // The value is clamped to the target because TodayIsComplete tests exact equality, so a
        // value past the target would not count as done.
        if(mtask_info.nowValue >= mtask_info.targetValue)
        {
            mtask_info.nowValue = mtask_info.targetValue;
        }       
        SaveData();
    }
    /// <summary>
    /// 更新进度
    /// </summary>
    /// <param name="mtype"></param>
    /// <param name="value"></param>
    public virtual void SetTypeData(Type mtype,int value)
    {
        var mtask_info = GetTaskInfo(NowDaysIndex);
        if (mtask_info.mType != mtype)
        {
            return;
        }
        // Sets an absolute value, as used for level tasks: worker level 75 against a target of 60
        // stores 60.
        mtask_info.nowValue = value;
        if (mtask_info.nowValue >= mtask_info.targetValue)
        {
            mtask_info.nowValue = mtask_info.targetValue;
        }
        SaveData();
    }

    /// <summary>
    /// 完成提现
    /// </summary>
    public virtual void CompleteWithdraw(int id)
    {
        IDebug.Log(id+":提现操作");
        // An id that is not among the milestones leaves everything unchanged.
        var mtask_info = mWithdrawData.mDic_withdrawConfig.TryGet(id);
        if (mtask_info == null)
        {
            return;
        }
        mtask_info.IsWithdrawed = true;
        // Opens the next milestone: claiming 2 sets RunningID to 3, and claiming the last sets 8,
        // which matches no milestone.
        mWithdrawData.RunningID = mtask_info.ID + 1;
        SaveWithdrawData();
    }
    /// <summary>
    /// 修改任务进度
    /// </summary>
    /// <param name="id"></param>
    /// <param name="nowvalue"></param>
    public virtual void UpdateTaskinfo(int id, int nowvalue)
    {
        // The panel uses this to store a reached milestone as full, so that later refreshes take
        // its ready-to-claim branch.
        var mtask_info = mWithdrawData.mDic_withdrawConfig.TryGet(id);
        if (mtask_info == null)
        {
            return;
        }
        mtask_info.nowValue = nowvalue;
        SaveWithdrawData();
    }

    public bool TodayIsComplete
    {
        get {
            var mtask_info = GetTaskInfo(NowDaysIndex);
            // True only while the open task sits exactly at its target and is not marked
            // withdrawn; the panel uses it to count today as a finished day.
            if (!mtask_info.IsWithdrawed && mtask_info.nowValue == mtask_info.targetValue)
            {
                return true;
            }
            return false;
        }
    }

    public bool IsUnlock(int id)
    {
        // Exactly one id matches at a time, the one CompleteWithdraw last advanced to.
        return id == mWithdrawData.RunningID;
    }

    #endregion

}
