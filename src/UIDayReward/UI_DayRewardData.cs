/*
 * Handles day-reward progress built on DayReward_Config1 rows from EffDataMgr.
 * UI_DayRewardData.Init creates, once, an ExcelConfig that reads the rows (random progress steps
 * per range, withdraw flags, rows grouped by withdraw amount) and a Data that holds per-key
 * progress loaded from SaveGame. Data.UpdateInfo finds the first tier by ID that is not yet
 * withdrawn for an amount and adds progress to it in memory, and Data.SaveData writes the progress
 * back. Code that reads ExcelConfig or Data must call Init first; Data's own methods call it
 * before they use ExcelConfig.
 */
using BayatGames.SaveGamePro;
using static EasyExcelExtension;
using EasyExcelGenerated;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIDayReward
{
    public class UI_DayRewardData
    {

        /// <summary>
        /// Both properties stay null until Init runs.
        /// </summary>
        public static ExcelConfig ExcelConfig { get; private set; }
        public static Data Data { get; private set; }

        private static bool mIsInited = false;
        public static void Init()
        {
            if (mIsInited == true)
                return;
            // The flag is set before construction, and the Data constructor loads saved progress
            // at this point.
            mIsInited = true;
            ExcelConfig = new ExcelConfig();
            Data = new Data();
        }

    }

    /// <summary>
    /// 获取配置参数,
    /// </summary>
    public class ExcelConfig
    {
        /// <summary>
        /// 获取单次的进度
        /// </summary>
        /// <param name="withdraw">奖励的类型key</param>
        public float GetSchdule(string withdraw,float nowSchduleValue)
        {
            // MGetSchdule gives 0 when the config is missing or no range matches.
            float schduleValue = MGetSchdule(withdraw, nowSchduleValue);
            // The step is capped so the total lands exactly on 100: current 95 and step 8 returns
            // 5.
            if(schduleValue+ nowSchduleValue >= 100)
            {
                schduleValue = 100 - nowSchduleValue;
            }
            return schduleValue;
        }

        /// <summary>
        /// 判断是否达成提现条件
        /// </summary>
        public  bool IsTrueWithdraw(string withdrawkey)
        {
            // Returns true only when the row's IsTrueWithdraw is exactly 1.
            DayReward_Config1 config = EffDataMgr.Get<DayReward_Config1>(withdrawkey);
            
            if (config.IsTrueWithdraw != 1)
            {
                return false;
            }
            return true;
        }

     
        

        /// <summary>
        /// Returns EffDataMgr's list as given, without filtering or sorting.
        /// </summary>
        public List<DayReward_Config1> GetAllInfo()
        {
            return EffDataMgr.GetList<DayReward_Config1>();
        }

        /// <summary>
        /// Caches rows per withdraw amount; an entry is built on the first request and never
        /// rebuilt.
        /// </summary>
        Dictionary<float, List<DayReward_Config1>> mDic_withdarweValue_allInfo = new Dictionary<float, List<DayReward_Config1>>(10);
        /// <summary>
        /// 获取指定直接达成的该价位的所有信息.
        /// </summary>
        public List<DayReward_Config1> GetAllInfo(float withdrawValue)
        {
            // A null from TryGet counts as a cache miss. Rows are matched by exact float equality
            // on Withdraw, and the stored list instance is what later calls return.
            List<DayReward_Config1> list = mDic_withdarweValue_allInfo.TryGet(withdrawValue);
            if(list == null)
            {
                list = new List<DayReward_Config1>(10);
                foreach (DayReward_Config1 config in EffDataMgr.GetList<DayReward_Config1>())
                {
                    if(config.Withdraw == withdrawValue)
                    {
                        list.Add(config);
                    }
                }
                mDic_withdarweValue_allInfo.Add(withdrawValue,list);
            }
            return list;
        }


        /// <summary>
        /// Tries SchduleInfo1 through SchduleInfo4 in order, and the first range holding the
        /// current progress gives the step. If the key is missing or no range matches, an error is
        /// logged and 0 is returned.
        /// </summary>
        private float MGetSchdule(string withdraw, float nowSchduleValue)
        {
            DayReward_Config1 config1 = EffDataMgr.Get<DayReward_Config1>(withdraw);
            if (config1 == null)
            {
                IDebug.LogError("请检查配置表信息:" + withdraw);
                return 0;
            }
            float schdule = 0;
            if (GetSchduleValueOnInfo(nowSchduleValue, config1.SchduleInfo1, out schdule))
            {
                return schdule;
            }
            if (GetSchduleValueOnInfo(nowSchduleValue, config1.SchduleInfo2, out schdule))
            {
                return schdule;
            }
            if (GetSchduleValueOnInfo(nowSchduleValue, config1.SchduleInfo3, out schdule))
            {
                return schdule;
            }
            if (GetSchduleValueOnInfo(nowSchduleValue, config1.SchduleInfo4, out schdule))
            {
                return schdule;
            }
            IDebug.LogError("请检查逻辑:" + withdraw+"/" + nowSchduleValue);
            return 0;
        }

        /// <summary>
        /// info holds two range bounds and then two value bounds, and each pair may come in either
        /// order. The range is half-open: with {0,50,5,10}, progress 20 gives a random step from 5
        /// to 10, while progress 50 gives no match. Null or fewer than four entries never match.
        /// </summary>
        private bool GetSchduleValueOnInfo(float nowSchdleValue,float[] info, out float value)
        {
            if (info == null || info.Length < 4)
            {
                value = 0;
                return false;
            }
            float left = info[0] < info[1] ? info[0] : info[1];
            float right = info[0] < info[1] ? info[1] : info[0];
            float leftValue = info[2] < info[3] ? info[2] : info[3];
            float rightValue = info[2] < info[3] ? info[3] : info[2];

            if (left <= nowSchdleValue && nowSchdleValue < right)
            {
                if (info[2] == info[3])
                {
                    //是固定值
                    value = info[2];
                }
                else
                {
                    // Unequal value bounds give a random float between the smaller and the larger.
                    value = UnityEngine.Random.Range(leftValue, rightValue);
                }

                return true;
            }
            value = 0;
            return false;
        }
    }

    public class Data
    {
        public const string Key = "UIDayReward_key";

        /// <summary>
        /// Holds each withdraw amount's tier list after it has been sorted by ID.
        /// </summary>
        Dictionary<float, List<DayReward_Config1>> mDic_key_allInfo = new Dictionary<float, List<DayReward_Config1>>(10);
        /// <summary>
        /// 以提现key进行分类
        /// </summary>
        Dictionary<string, Info> mDic_id_info;

        /// <summary>
        /// A single reused list that GetLocalDataAllInfo clears and refills, so a list held from an
        /// earlier call changes too.
        /// </summary>
        List<Info> mLocalDataAllInfo = new List<Info>(20);
        /// <summary>
        /// 用于面板
        /// </summary>
        List<float> mPanelUsingData = null;
        public Data()
        {
            mDic_id_info = SaveGame.Load<Dictionary<string, Info>>(Key);
            // With nothing saved, an empty dictionary is used, and nothing is written until
            // SaveData.
            if (mDic_id_info == null)
            {
                mDic_id_info = new Dictionary<string, Info>();
            }
            
        }
        /// <summary>
        /// 计算每次添加的进度,以及更新这次信息
        /// </summary>
        public void UpdateInfo(float withdrawVlaue, float addSchule,
            out bool isAllGetWithdrawed, out float endNowSchdule, out string withdrawKey)
        {
            List<DayReward_Config1> allInfo = mDic_key_allInfo.TryGet(withdrawVlaue);
            if (allInfo == null)
            {
                UI_DayRewardData.Init();
                // This is the same list instance that ExcelConfig caches, so the in-place sort
                // below also reorders that cache.
                allInfo = UI_DayRewardData.ExcelConfig.GetAllInfo(withdrawVlaue);
                // Bubble sort by ascending ID, so IDs 3,1,2 become 1,2,3; tier order then follows
                // ID.
                for (int i = 0; i < allInfo.Count- 1; i++)
                {
                    for (int j = 0; j < allInfo.Count- 1; j++)
                    {
                        DayReward_Config1 a = allInfo[j];
                        DayReward_Config1 b = allInfo[j+1];
                        if (a.ID > b.ID)
                        {
                            allInfo[j] = b;
                            allInfo[j+1] = a;
                        }
                    }
                }
                mDic_key_allInfo.Add(withdrawVlaue,allInfo);
            }

            // Adds a zero-progress, not-withdrawn entry for every tier key without saved data, so
            // GetInfo in the next loop finds an entry for each tier.
            foreach (var item in allInfo)
            {
                if(GetInfo(item.Key) == null)
                {
                    UpdateInfo(item.Key, 0f, false);
                }
            }
            Info info = null;
            // The loop stops at the first tier by ID that is not yet withdrawn; when every tier is
            // withdrawn, info is the last one and still withdrawn.
            for (int i = 0; i < allInfo.Count; i++)
            {
                DayReward_Config1 value = allInfo[i];
                info = GetInfo(value.Key);
                if (info.IsWithdrawed == false)
                {
                    break;
                }
            }
            // The flag is true when no tier was found or when the last tier checked is already
            // withdrawn.
            if(info == null || info.IsWithdrawed)
            {
                isAllGetWithdrawed = true;
            }
            else
            {
                isAllGetWithdrawed = false;
            }
            // The progress is added to the stored value, so 40 plus 7 stores 47, and the withdrawn
            // flag is kept. The change is made only in memory until SaveData runs.
            endNowSchdule = info.NowSchdule + addSchule;
            // The key and the new total are handed back so the caller knows which tier moved
            // forward.
            withdrawKey = info.WithdrawKey;
            UpdateInfo(info.WithdrawKey,endNowSchdule, isAllGetWithdrawed);

            
            
        }
        

        /// <summary>
        /// Creates the entry when it is missing and overwrites both fields; the change stays in
        /// memory only.
        /// </summary>
        public void UpdateInfo(string withdrawKey, float nowSchdule, bool isWithdrawed)
        {
            Info info = mDic_id_info.TryGet(withdrawKey);
            if (info == null)
            {
                info = new Info(withdrawKey);
                mDic_id_info.Add(withdrawKey, info);
            }

            info.NowSchdule = nowSchdule;
            info.IsWithdrawed = isWithdrawed;
        }

        public Info GetInfo(string withdrawKey)
        {
            return mDic_id_info.TryGet(withdrawKey);
        }

        /// <summary>
        /// Collects the distinct Withdraw amounts in ascending order, so 0.3, 1, 0.3, 0.5 gives
        /// 0.3, 0.5, 1. The result is built once and reused, so later config changes do not show.
        /// </summary>
        public List<float> GetPanelAllUseWithrawValue()
        {
            if(mPanelUsingData != null)
            {
                return mPanelUsingData;
            }

            List<float> allwithValue = new List<float>(10);
            UI_DayRewardData.Init();
            foreach (DayReward_Config1 excelConfig in UI_DayRewardData.ExcelConfig.GetAllInfo())
            {
                if(allwithValue.Contains(excelConfig.Withdraw) == false)
                {
                    allwithValue.Add(excelConfig.Withdraw);
                }
            }
            for (int i = 0; i < allwithValue.Count -1; i++)
            {
                for (int j = 0; j < allwithValue.Count -1; j++)
                {
                    float left = allwithValue[j];
                    float right = allwithValue[j + 1];
                    if (left > right)
                    {
                        allwithValue[j] = right;
                        allwithValue[j+1] = left;
                    }
                }
            }
            mPanelUsingData = allwithValue;
            return mPanelUsingData;
        }
        /// <summary>
        /// 获取本地数据所有信息
        /// </summary>
        public List<Info> GetLocalDataAllInfo()
        {
            mLocalDataAllInfo.Clear();
            foreach (var kv in mDic_id_info)
            {
                mLocalDataAllInfo.Add(kv.Value);
            }
            return mLocalDataAllInfo;
        }

        /// <summary>
        /// Writes the whole progress dictionary; UpdateInfo changes are lost if this never runs.
        /// </summary>
        public void SaveData()
        {
            ProfilerSample.BeginSample("UI_DayRewardData.Save");
            BayatGames.SaveGamePro.SaveGame.Save(Key, mDic_id_info);
            ProfilerSample.EndSample();
        }




        /// <summary>
        /// Progress for one tier, keyed by its withdraw key.
        /// </summary>
        public class Info
        {
            /// <summary>
            /// LocalConfig用的key.
            /// </summary>
            public string WithdrawKey;

            public bool IsWithdrawed;

            public float NowSchdule;

            public Info(string key)
            {
                this.WithdrawKey = key;
                this.IsWithdrawed = false;
                this.NowSchdule = 0;
            }

      
        }
    }
}
