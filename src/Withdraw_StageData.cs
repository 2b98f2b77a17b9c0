/*
 * Singleton that builds and caches the unlock conditions for each withdraw stage. The first
 * request for a key reads that key's table row, turns up to three condition columns into
 * StageConditionInfo entries, and wraps them in a StageCondition. StageCondition loads its
 * condition map from SaveGame under "StageCondition_" + key and builds it from the table only when
 * nothing is saved. IsCompleteCondition then checks every entry against stored progress or live
 * game data. Progress set through UpdateNowValue is stored only when SaveData is called.
 */
using System.Collections.Generic;
using UnityEngine;
using EasyExcelGenerated;
using static EasyExcelExtension;
using BayatGames.SaveGamePro;
public class Withdraw_StageData : Singlton<Withdraw_StageData>
{
    /// <summary>
    /// Table condition strings must match these names exactly, because they are converted with
    /// Enum.Parse.
    /// </summary>
    public enum StageContidionType
    {
        None,
        PlayerLevel,
        Ornamental,
        CompleteBuilding,
        BuyWorkers,
        RedSchdule
    }
    [System.Serializable]
    public class StageConditionInfo
    {
        public StageConditionInfo(StageContidionType mtype, int mtarget, string mdir)
        {
            Type = mtype;
            Target = mtarget;
            Dir = mdir;
        }

        public StageContidionType Type;
        /// <summary>
        /// Starts at 0 and changes only through UpdateNowValue. IsCompleteCondition reads it only
        /// for PlayerLevel and Ornamental.
        /// </summary>
        public int Now;
        public int Target;
        public string Dir;

    }
    private Dictionary<string, StageCondition> mDic_Key_info = new Dictionary<string, StageCondition>();
    /// <summary>
    /// Returns null when the table has no row for the key, since InitStageCondition then adds
    /// nothing.
    /// </summary>
    public StageCondition GetStageCondition(string key)
    {
        StageCondition condition;
        mDic_Key_info.TryGetValue(key, out condition);
        if (condition == null)
        {
            InitStageCondition(key);
            mDic_Key_info.TryGetValue(key, out condition);
        }
        return condition;
    }
    void InitStageCondition(string key)
    {
        WithdrawExcelData info = GetInfoFromExcel(key);
        if (info == null)
        {
            IDebug.LogError("请检查配置表和输入的key");
            return;
        }
        StageConditionInfo[] infos;
        // Two passes size the array exactly. For example, if condition1 and condition3 are set and
        // condition2 is empty, count is 2, infos[0] comes from condition1 and infos[1] from
        // condition3.
        int count = 0;
        if (!info.condition1.IsNullOrEmpty())
        {
            count++;
        }
        if (!info.condition2.IsNullOrEmpty())
        {
            count++;
        }
        if (!info.condition3.IsNullOrEmpty())
        {
            count++;
        }
        infos = new StageConditionInfo[count];
        count = 0;
        if (!info.condition1.IsNullOrEmpty())
        {
            // Enum.Parse throws an ArgumentException for a name that is not in StageContidionType.
            StageContidionType a1 = (StageContidionType)System.Enum.Parse(typeof(StageContidionType), info.condition1);
            infos[count++] = new StageConditionInfo(a1, info.value1, info.Dir1);
        }
        if (!info.condition2.IsNullOrEmpty())
        {
            StageContidionType a2 = (StageContidionType)System.Enum.Parse(typeof(StageContidionType), info.condition2);
            infos[count++] = new StageConditionInfo(a2, info.value2, info.Dir2);
        }
        if (!info.condition3.IsNullOrEmpty())
        {
            StageContidionType a3 = (StageContidionType)System.Enum.Parse(typeof(StageContidionType), info.condition3);
            infos[count++] = new StageConditionInfo(a3, info.value3, info.Dir3);
        }
        // Add cannot meet an existing key here, because this runs only after the lookup in
        // GetStageCondition missed.
        mDic_Key_info.Add(key, new StageCondition(key, infos));
    }
    /// <summary>
    /// Linear search that returns the first row whose WithdrawKey matches, or null.
    /// </summary>
    public static WithdrawExcelData GetInfoFromExcel(string key)
    {
        WithdrawExcelData info = null;
        List<WithdrawExcelData> data = EffDataMgr.GetList<WithdrawExcelData>();
        foreach (var item in data)
        {
            if (item.WithdrawKey == key)
            {
                info = item;
                break;
            }
        }
        return info;
    }
    public class StageCondition
    {
        private string mWithdrawKey;
        private string mLocalDatakey;
        public Dictionary<StageContidionType, StageConditionInfo> mDic_StageConditiionInfos { get; private set; }
        public StageCondition(string withdrawKey, StageConditionInfo[] infos)
        {
            mWithdrawKey = withdrawKey;
            mLocalDatakey = "StageCondition_" + mWithdrawKey;
            InitData(infos);
        }
        /// <summary>
        /// The new value lives only in memory until SaveData writes the map.
        /// </summary>
        public void UpdateNowValue(StageContidionType type, int value)
        {
            StageConditionInfo info;
            mDic_StageConditiionInfos.TryGetValue(type, out info);
            if (info == null)
            {
                IDebug.LogWarning(mWithdrawKey + ":异常");
                return;
            }
            else
            {
                info.Now = value;
            }
        }
        public List<StageConditionInfo> GetAllStageConditionInfo()
        {
            List<StageConditionInfo> infos = new List<StageConditionInfo>(mDic_StageConditiionInfos.Count);
            foreach (var item in mDic_StageConditiionInfos)
            {
                infos.Add(item.Value);
            }
            return infos;
        }
        /// <summary>
        /// Starts true and any unmet condition clears it, so an empty map counts as complete.
        /// </summary>
        public bool IsCompleteCondition()
        {
            bool isCan = true;
            foreach (var item in mDic_StageConditiionInfos)
            {
                if (item.Value == null)
                {
                    continue;
                }
                switch (item.Value.Type)
                {
                    case StageContidionType.None:
                        break;
                    case StageContidionType.PlayerLevel:
                    case StageContidionType.Ornamental:
                        if (item.Value.Now < item.Value.Target)
                        {
                            isCan = false;
                        }
                        break;
                    case StageContidionType.CompleteBuilding:
                        // For CompleteBuilding, Target is a building index; the condition passes
                        // only if that building's entry exists and is true.
                        if (GameDataMgr.Complex.Data.mDic_BuildingIsComplete.ContainsKey(item.Value.Target))
                        {
                            if (!GameDataMgr.Complex.Data.mDic_BuildingIsComplete[item.Value.Target])
                            {
                                isCan = false;
                            }
                        }
                        else
                        {
                            isCan = false;
                        }
                        break;
                    case StageContidionType.BuyWorkers:
                        if (GameDataMgr.Simple.Data.HaveWorkers < item.Value.Target)
                        {
                            isCan = false;
                        }
                        break;
                    case StageContidionType.RedSchdule:
                        // This checks the red schedule of the current withdraw key, not this
                        // condition's own key.
                        if (Singlton<Withdraw_RedSchduleMgr>.Instance.GetRedSchdule(Singlton<Withdraw_RedSchduleMgr>.Instance.GetNowWithrawKey) < 1)
                        {
                            isCan = false;
                        }
                        break;
                    default:
                        break;
                }
            }
            return isCan;
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="infos"></param>
        void InitData(StageConditionInfo[] infos)
        {
            // A saved map wins over the table; infos is used only when nothing has been saved yet.
            mDic_StageConditiionInfos = SaveGame.Load<Dictionary<StageContidionType, StageConditionInfo>>(mLocalDatakey);
            if (mDic_StageConditiionInfos == null)
            {
                mDic_StageConditiionInfos = new Dictionary<StageContidionType, StageConditionInfo>(infos.Length);
                foreach (var item in infos)
                {
                    // Copies are stored rather than the array's own objects. Two conditions with
                    // the same type make Add throw.
                    mDic_StageConditiionInfos.Add(item.Type, new StageConditionInfo(item.Type, item.Target, item.Dir));
                }
                SaveGame.Save<Dictionary<StageContidionType, StageConditionInfo>>(mLocalDatakey, mDic_StageConditiionInfos);
            }
            else
            {
                // A saved map whose size differs from the table is still used; only a warning is
                // logged.
                if (mDic_StageConditiionInfos.Count != infos.Length)
                {
                    IDebug.LogWarning(mLocalDatakey + ":和历史设定条件不一致,请检查");
                }
            }
        }
        public void SaveData()
        {
            SaveGame.Save<Dictionary<StageContidionType, StageConditionInfo>>(mLocalDatakey, mDic_StageConditiionInfos);
        }
    }
}
