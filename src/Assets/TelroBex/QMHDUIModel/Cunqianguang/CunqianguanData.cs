/*
 * Keeps the savings-pot state in one Data object saved through SaveGamePro's SaveGame under Key:
 * coin totals, withdrawal slots per amount, a withdrawal log and two timestamps. Init loads it
 * once. When nothing is saved, it builds slots from Config's first row per group plus two extra
 * fixed-amount slots with random keys, then saves. UpdateWithdrawLog completes the next open slot
 * of an amount and appends a numbered log entry. IsHadWithdraw checks for a completed slot by key,
 * and TodayIsCanWithdraw applies the day rules from the two timestamps. Init must run first,
 * because the other members read GetData.
 */
using BayatGames.SaveGamePro;
using System;
using System.Collections.Generic;
using UnityEngine;
using static EasyExcelExtension;
using EasyExcelGenerated;

namespace Assets.TelroBex.QMHDUIModel.Cunqianguang
{
    /// <summary>
    /// 存钱罐数据
    /// </summary>
    public class CunqianguanData
    {
        /// <summary>
        /// Save name shared by SaveData, CleanData and LoadData.
        /// </summary>
        public const string Key = "CunqianguanData_key";

        public static Data GetData { get; private set; }

        public static bool IsInited { get; private set; } = false;
        /// <summary>
        /// Keys produced by GetRandomKey in this run, used to reject repeats. The list is not
        /// saved, so uniqueness holds only within one run.
        /// </summary>
        private static List<string> mList = new List<string>(20);

        /// <summary>
        /// One withdrawal slot. Key is what gets sent when withdrawing, and UpdateWithdrawLog sets
        /// IsComplete. IsTrue comes from config (IsTrue == 1) or is false for the extra slots.
        /// CunqianguanMgr allows an amount only if at least one of its slots has IsTrue.
        /// </summary>
        public class WithdrawInfo
        {
            public int Index;
            public float Value;
            public string Key;
            public bool IsComplete;
            public bool IsTrue;

            public WithdrawInfo(int mindex, float mvalue, string mke, bool mIsTrue)
            {
                Index = mindex;
                Value = mvalue;
                Key = mke;
                IsComplete = false;
                IsTrue = mIsTrue;
            }
        }

        public class WithrawLog
        {
            public float Value;
            public int Index;
            public string key;
            public DateTime Time;
        }

        public class Data
        {
            public int Coin;
            public int AllCoin;

            public DateTime InitTime;
            public DateTime TodayWithdrawSuccessTime;
            /// <summary>
            /// Slots are grouped by amount with float keys. Lookups need the exact same float value
            /// that was stored.
            /// </summary>
            public Dictionary<float, List<WithdrawInfo>> Dic_value_whthdrawInfo;
            /// <summary>
            /// Log entries keyed by a 1-based running count assigned in UpdateWithdrawLog.
            /// </summary>
            public Dictionary<int, WithrawLog> Dic_whithdrawLog;

            public Data()
            {
                Coin = 0;
                AllCoin = 0;
                Dic_value_whthdrawInfo = new Dictionary<float, List<WithdrawInfo>>(10);
                Dic_whithdrawLog = new Dictionary<int, WithrawLog>(10);
            }
        }

        #region magic
        public static void Init(DateTime nowTime)
        {
            if (IsInited)
                return;

            // The flag is set before loading, so a later call never reloads and overwrites
            // GetData.
            IsInited = true;
            LoadData(nowTime);
            if(Application.platform  == RuntimePlatform.WindowsEditor)
            {
                foreach (var item in GetData.Dic_value_whthdrawInfo)
                {
                    foreach (var item1 in item.Value)
                    {
                        IDebug.Log($"存钱罐核心数据{item1.Index}:{item1.Value}:{item1.IsTrue}:{item1.Key}");
                    }
                }
            }
        }
        #endregion

        #region 内部方法

        /// <summary>
        /// Adds one slot per config group from its first row. Amounts 10 and 50 then each get one
        /// more slot with index 1, IsTrue false and a 5-character random key. If config already has
        /// amount 10, the extra slot joins that amount's list.
        /// </summary>
        public static void InitData()
        {
            //获取配置表数据：每一种1条可提现 其余提现方法随机 key 先随机 添加数据结构中
            Dictionary<int, List<config_cunqianguang>> mDic = Config.mDic;
            foreach (var item in mDic)
            {
                config_cunqianguang firstInfo = item.Value[0];
                AddDataInfo(firstInfo.Jiner, firstInfo.index, firstInfo.IsTrue == 1, firstInfo.Withdrawkey);
            }


            AddDataInfo(10, 1, false, GetRandomKey(5));
            AddDataInfo(50, 1, false, GetRandomKey(5));
        }

        /// <summary>
        /// 更新存钱罐提现进度
        /// </summary>
        /// <param name="value"></param>
        /// <param name="key"></param>
        /// <param name="time"></param>
        public static void UpdateWithdrawLog(float value, string key, DateTime time)
        {
            // An amount with no slots is ignored completely: nothing is marked, logged or saved.
            if (!GetData.Dic_value_whthdrawInfo.ContainsKey(value))
                return;
            List<WithdrawInfo> idList = GetData.Dic_value_whthdrawInfo[value];
            // Only the first open slot is completed. If every slot is already complete, none
            // changes, but a log entry is still written.
            for (int i = 0; i < idList.Count; i++)
            {
                var mInfo = idList[i];
                if (mInfo.IsComplete == false)
                {
                    mInfo.IsComplete = true;
                    break;
                }
            }
            // The log key is the current count plus one. For example, with 2 entries the new key
            // is 3, which stays unique while entries are only added here.
            int count = GetData.Dic_whithdrawLog.Count + 1;
            WithrawLog log = new WithrawLog();
            log.Value = value;
            log.Index = count;
            log.key = key;
            log.Time = time;
            GetData.Dic_whithdrawLog.Add(count, log);
            SaveData();
        }

        public static bool IsHadWithdraw(float value, string key)
        {
            bool isTrue = false;
            Debug.Log($">>>IsHadWithdraw:{value}");
            if (!GetData.Dic_value_whthdrawInfo.ContainsKey(value))
            {
                isTrue = false;
            }
            else
            {
                var list = GetData.Dic_value_whthdrawInfo[value];
                for (int i = 0; i < list.Count; i++)
                {
                    var info = list[i];

                    // Both conditions are needed: a slot with a matching key that is still open
                    // does not count.
                    if (info.Key == key && info.IsComplete)
                    {
                        isTrue = true;
                        break;
                    }
                }
            }
            return isTrue;
        }



        //-------------------------------数据加载------------------------
        public static void SaveData()
        {
            SaveGame.Save(Key, GetData);
        }

        public static void CleanData()
        {
            SaveGame.Delete(Key);
        }

        //加载数据
        private static void LoadData(DateTime nowTime)
        {
            Config.Init();
            GetData = SaveGame.Load<Data>(Key);
            // A null result is treated as a first run and builds fresh data.
            if (GetData == null)
            {
                GetData = new Data();
                // Both timestamps start at the current time, so TodayIsCanWithdraw refuses on the
                // first day.
                GetData.InitTime = nowTime;
                GetData.TodayWithdrawSuccessTime = nowTime;
                InitData();
                SaveData();
            }
        }


        /// <summary>
        /// 存钱可提现
        /// </summary>
        /// <param name="nowTime"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool TodayIsCanWithdraw(DateTime nowTime, out string msg)
        {
            bool isTrue = false;
            // The first-day rule is checked before the already-withdrawn-today rule, so on the
            // install day the message is always the come-tomorrow one. The analytics event fires
            // only while CunqianguanPanel.IsShowTip is false, and the flag is then set.
            if (TimeExtension.IsSameDay(GetData.InitTime, nowTime))
            {
                msg = "请明日再来领取";
                if (!CunqianguanPanel.IsShowTip)
                {
                    CunqianguanPanel.IsShowTip = true;
                    UmengDisMgr.Instance.CountOnNumber("cqg_ts_show", null);
                }
            }
            else if (TimeExtension.IsSameDay(GetData.TodayWithdrawSuccessTime, nowTime))
            {
                msg = "今日已提现,请明日再来";
            }
            else
            {
                isTrue = true;
                msg = null;
            }
            return isTrue;
        }

        /// <summary>
        /// Records the success time so TodayIsCanWithdraw refuses again later the same day.
        /// </summary>
        public static void PushTodayWithdrawSuccess(DateTime nowtime)
        {
            GetData.TodayWithdrawSuccessTime = nowtime;
            SaveData();
        }

        private static void AddDataInfo(float value, int index, bool isTrue, string key)
        {
            // Recreates the dictionary if a loaded save lacks it, before adding the slot.
            if (GetData.Dic_value_whthdrawInfo == null)
                GetData.Dic_value_whthdrawInfo = new Dictionary<float, List<WithdrawInfo>>(10);
            if (!GetData.Dic_value_whthdrawInfo.ContainsKey(value))
                GetData.Dic_value_whthdrawInfo.Add(value, new List<WithdrawInfo>(5));
            GetData.Dic_value_whthdrawInfo[value].Add(new WithdrawInfo(index, value, key, isTrue));
        }

        /// <summary>
        /// 获取一个指定位数的数字加字母组合
        /// </summary>
        /// <returns></returns>
        public static string GetRandomKey(int digit)
        {
            // Each character first picks one of three classes with equal chance, then a code in
            // that ASCII range (max excluded): 65–90 upper case, 97–122 lower case or 48–57
            // digits. Appending a char to the null start string yields a one-character string.
            string str = null;
            for (int i = 0; i < digit; i++)
            {
                int value = UnityEngine.Random.Range(0, 3);
                char key = '0';
                if (value == 0)
                {
                    key = (char)(UnityEngine.Random.Range(65, 91));
                }
                else if (value == 1)
                {
                    key = (char)(UnityEngine.Random.Range(97, 123));
                }
                else
                    key = (char)(UnityEngine.Random.Range(48, 58));
                str += key;
            }
            // On a repeat, the recursive call makes and records a new key, so this level does not
            // add it again.
            if (mList.Contains(str))
            {
                str = GetRandomKey(digit);
            }
            else
            {
                mList.Add(str);
            }
            return str;
        }
        #endregion
    }

}
