/*
 * Keeps the claim state of each reward level, the money amount and the trophy count in one object
 * saved under a single SaveGame key. The constructor loads that object, or builds a default in
 * which only the first reward level is open. UpdateLevelGetState moves a level's state forward,
 * opens the next reward level, and counts a trophy for any level outside the table. The caller
 * decides whether each update is saved at once.
 */
using System.Collections.Generic;
using BayatGames.SaveGamePro;

/// <summary>
/// 分红数据:奖励关卡的领取状态、分红金额、奖杯
/// </summary>
public class GameShareRedData
{
    public enum GetState
    {
        NoLock,
        NoAchieve,
        Achieve,
        HadGet
    }
    /// <summary>
    /// 有分红奖励的关卡
    /// </summary>
    public static int[] RewardLevel = { 1, 2, 3, 4, 5, 6, 7, 8 };
    /// <summary>
    /// 关卡名,下标为关卡-1
    /// </summary>
    public static string[] RewardLevelName = { "小木屋", "农家小院", "便利店", "小学", "邮局", "消防站", "医院", "图书馆" };

    public class ShareRedData
    {
        public Dictionary<int, GetState> Dic_GetState;
        public float HaveRmb;
        public int TrophyRemains;
    }
    const string key = "GameShareRedData_key";
    public ShareRedData mShareRedData;

    public GameShareRedData()
    {
        mShareRedData = SaveGame.Load<ShareRedData>(key);
        if (mShareRedData == null)
        {
            mShareRedData = new ShareRedData { Dic_GetState = new Dictionary<int, GetState>() };
            foreach (var level in RewardLevel)
            {
                // With RewardLevel {1..8}, level 1 starts as NoAchieve and levels 2 to 8 start as
                // NoLock.
                mShareRedData.Dic_GetState.Add(level, level == RewardLevel[0] ? GetState.NoAchieve : GetState.NoLock);
            }
        }
    }

    public void SaveData()
    {
        SaveGame.Save(key, mShareRedData);
    }

    /// <summary>
    /// 更新关卡领取状态;完成奖励关卡解锁下一关,其余关卡完成得一个奖杯
    /// </summary>
    public void UpdateLevelGetState(int level, GetState state, bool isSave)
    {
        var mDic = mShareRedData.Dic_GetState;
        if (mDic.TryGetValue(level, out var old))
        {
            // HadGet is final and is never overwritten, but the next-level unlock below still
            // runs.
            if (old != GetState.HadGet)
            {
                mDic[level] = state;
            }
            // For example, Achieve on level 3 with level 4 at NoLock sets level 4 to NoAchieve.
            // Level 8 has no entry 9, so nothing is unlocked after it.
            if (state == GetState.Achieve && mDic.TryGetValue(level + 1, out var next) && next == GetState.NoLock)
            {
                mDic[level + 1] = GetState.NoAchieve;
            }
        }
        else if (state == GetState.Achieve)
        {
            // A level missing from the dictionary, such as 9, adds a trophy on each Achieve
            // update.
            mShareRedData.TrophyRemains++;
        }
        if (isSave)
        {
            SaveData();
        }
    }

    /// <summary>
    /// 该关卡完成时是否得到奖杯
    /// </summary>
    public bool IsShowTrophy(int level)
    {
        // True exactly for the levels that take the trophy branch of UpdateLevelGetState.
        return !mShareRedData.Dic_GetState.ContainsKey(level);
    }
}
