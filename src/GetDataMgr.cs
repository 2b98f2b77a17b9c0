/*
 * Looks up coin amounts and level unlocks in the generated CoinExcel and HouseData tables. Cost
 * lookups index CoinExcel by the player's income, worker or speed level, clamped to MaxLevel.
 * Reward methods multiply the sum of the three upgrade costs by a per-row multiplier.
 * UnLockNewBuild edits Complex data's buildable list, while GetNextLeve only reads what would
 * unlock.
 */
using System.Collections.Generic;

using UnityEngine;

public class GetDataMgr : Singlton<GetDataMgr>
{
    /// <summary>
    /// Highest CoinExcel row used for level lookups; higher levels reuse this row.
    /// </summary>
    private int MaxLevel = 200;
    /// <summary>
    /// 收入升级
    /// </summary>
    public int IncomeUpgrade()
    {
        // An income level of 250 reads row 200; a missing row logs an error and yields 0.
        var uiD = EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(GameDataMgr.Simple.Data.IncomeLevel > MaxLevel ? MaxLevel : GameDataMgr.Simple.Data.IncomeLevel);
        if (uiD == null)
        {
            IDebug.LogError("CoinExcel为空:" + GameDataMgr.Simple.Data.IncomeLevel);
            return 0;
        }
         return uiD.IncomeCoin;
    }
    /// <summary>
    /// 工人升级等级
    /// </summary>
    /// <returns></returns>
    public int WokerUpgrade()
    {
        if (GameDataMgr.Simple.Data.WokerLevel> MaxLevel)
        {
            return EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(MaxLevel).WokerCoin;
        }
        return EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(GameDataMgr.Simple.Data.WokerLevel).WokerCoin;
    }
    /// <summary>
    /// 速度升级所需金币
    /// </summary>
    /// <returns></returns>
    public int SpeedUpgrade()
    {
        // A saved speed level of 0 or below is set to 1 in Simple data before the lookup.
        if (GameDataMgr.Simple.Data.SpeedLevel<=0)
        {
            GameDataMgr.Simple.Data.SpeedLevel = 1;
        }
        if (GameDataMgr.Simple.Data.SpeedLevel > MaxLevel)
        {
            return EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(MaxLevel).SpeedCoin;
        }
        return EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(GameDataMgr.Simple.Data.SpeedLevel).SpeedCoin;
    }
    /// <summary>
    /// 获的砖块得到的金币
    /// </summary>
    /// <returns></returns>
    public int GetBrickCoin()
    {
        EasyExcelGenerated.CoinExcel uiData;
        if (GameDataMgr.Simple.Data.IncomeLevel > MaxLevel)
        {
            uiData = EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(MaxLevel);
        }
        else
        {
            uiData = EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(GameDataMgr.Simple.Data.IncomeLevel);
        }
        if (uiData == null)
        {
            IDebug.LogError("CoinExcel为空:" + GameDataMgr.Simple.Data.IncomeLevel);
            return 0;
        }

        // Sum of two ratios from MainGame; with a sum of 2, each brick pays twice the table's
        // BrickGetCoin.
        var addInfo = Singlton<MainGame>.Instance.GoldBrickBuffRotio + Singlton<MainGame>.Instance.VideoDoubeBrickRotio;

        return uiData.BrickGetCoin* addInfo;
    }
    /// <summary>
    /// 每次获得碎片得到的金币
    /// </summary>
    /// <returns></returns>
    public int GetDebriCoin()
    {
        if (GameDataMgr.Simple.Data.IncomeLevel > MaxLevel)
        {
            return EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(MaxLevel).DebriGetCoin;
        }
        return EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(GameDataMgr.Simple.Data.IncomeLevel).DebriGetCoin;
    }
    /// <summary>
    /// 当前状态点击升级获得的金钱数
    /// </summary>
    /// <returns></returns>
    public int UpgradeGetCoin()
    {
        // The multiplier row comes from GameLevel without clamping. With costs 100, 200 and 300
        // and a multiple of 1.5 the result is 900; the int cast drops any fraction.
        return (int)((IncomeUpgrade() + WokerUpgrade() + SpeedUpgrade()) * EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(GameDataMgr.Simple.Data.GameLevel).UpCoinMultiple);
    }
    /// <summary>
    /// 点滴的金币总额
    /// </summary>
    /// <returns></returns>
    public int DtGetCoin()
    {
        // Same cost sum as UpgradeGetCoin, scaled by the row's DtCoinMulitiple instead.
        return (int)((IncomeUpgrade() + WokerUpgrade() + SpeedUpgrade()) * EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(GameDataMgr.Simple.Data.GameLevel).DtCoinMulitiple);
    }
    /// <summary>
    /// 单次地图匀速获得的金币
    /// </summary>
    /// <returns></returns>
    public int MapGetCoin(int i)
    {
        // Same cost sum, scaled by MapCoinMultiple from row i, which the caller picks.
        return (int)((IncomeUpgrade() + WokerUpgrade() + SpeedUpgrade()) * EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.CoinExcel>(i).MapCoinMultiple);
    }
    public string BuildName(int level)
    {
        return EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.HouseData>(level).LevelName;
    }

    public int BuildIncomeLevel(int level)
    {
        return EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.HouseData>(level).IncomeLevel;
    }
    /// <summary>
    /// 通关后解锁新的地图关卡
    /// </summary>
    /// <returns></returns>
    public void UnLockNewBuild(int nowLevel)
    {
        // NextLock holds the numbers of the levels that open next, separated by commas.
        string unLevel = EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.HouseData>(nowLevel).NextLock;
        // The finished level leaves the buildable list before its successors join it.
        GameDataMgr.Complex.Data.mList_CanMeanTimeBuild.Remove(nowLevel);
        // Any string longer than one character is split on commas, so "3,4" adds 3 and 4, and "12"
        // adds 12.
        if (unLevel.Length>1)    //地图内有多个关卡
        {
            foreach (var item in unLevel.Split(',')) 
            {
                GameDataMgr.Complex.Data.mList_CanMeanTimeBuild.Add(TryParseExtension.TryParseInt(item));
            }
        }
        else   //只有一个关卡
        {
            IDebug.Log("已全部通关");
            // A value that TryParseInt turns into 0 adds nothing, so the list only loses the
            // finished level.
            if (TryParseExtension.TryParseInt(unLevel) == 0) { return; }
            GameDataMgr.Complex.Data.mList_CanMeanTimeBuild.Add(TryParseExtension.TryParseInt(unLevel));
        }
    }
    /// <summary>
    /// 获得下一个关卡
    /// </summary>
    /// <param name="nowLevel"></param>
    /// <returns></returns>
    public List<int> GetNextLeve(int nowLevel)
    {
        List<int> list = new List<int>();
        var excel = EasyExcelExtension.EffDataMgr.Get<EasyExcelGenerated.HouseData>(nowLevel);
        // Returns null rather than an empty list when the row is missing.
        if (excel==null)
        {
            IDebug.Log("HouseData数据异常:" + nowLevel);
            return null;
        }
        string unLevel = excel.NextLock;
        if (unLevel.Length>1)
        {
            foreach (var item in unLevel.Split(','))//按，号分割字符串，获得可能解锁的地图，基本都是只有一个关卡
            {
                list.Add(TryParseExtension.TryParseInt(item));
            }
        }
        else
        {
            // Here a 0 is added as it is, while UnLockNewBuild skips it.
            list.Add(TryParseExtension.TryParseInt(unLevel));//只解锁一个地图的关卡，没有其他可能
        }
        return list;
    }
}
