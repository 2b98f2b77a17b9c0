/*
 * Keeps a saved list of withdrawal records in static state. Init loads the list once from SaveGame
 * under a fixed key, and AddInfo appends a time-and-amount record and saves the whole list again.
 * List_log is null until InitData has run, so Init must come before AddInfo.
 */
using System;
using System.Collections.Generic;
using BayatGames.SaveGamePro;

namespace Assets.CydaVex.Scripts.UI.UIWithdrawLog
{
    public class WithdrawLogData
    {
        private const string key = "WithdrawLogData_key";
        public static bool Inited { get; private set; }

        public static List<Info> List_log { get; private set; }
        public static void Init()
        {
            // Only Init is guarded; calling InitData directly reloads and replaces List_log.
            if(Inited == true)
            {
                return;
            }
            Inited = true;
            InitData();
        }


        public static void InitData()
        {
            List_log = SaveGame.Load<List<Info>>(key);
            // When Load gives null, an empty list with capacity 20 is made and saved at once, so
            // the key exists for later loads.
            if (List_log == null)
            {
                List_log = new List<Info>(20);
                SaveData();
            }
        }
        public static void SaveData()
        {
            SaveGame.Save(key, List_log);
        }

        /// <summary>
        /// 增加数据,
        /// </summary>
        public static void AddInfo(DateTime time, float value)
        {
            // Zero or negative amounts are dropped without logging or saving.
            if (value <= 0)
            {
                return;
            }
            UnityEngine.Debug.Log("增加提现记录:" +time +"//" +value);
            Info info = new Info();
            info.PushTime = time;
            info.Value = value;
            List_log.Add(info);

            // Every add rewrites the full list under the key.
            SaveData();
        }


        public class Info
        {
            public DateTime PushTime;
            public float Value;
        }
    }
}
