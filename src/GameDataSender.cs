/*
 * Holds global reactive values for coins, red coins, balance and the current level for other code
 * to subscribe to. Init loads all saved data through GameDataMgr, then seeds coins, red coins and
 * the level from it.
 */
using UniRx;

using UnityEngine;

public class GameDataSender
{
    #region 常量
    public const int GameRedCoinsToRmbRotaio = 10000;
    #endregion

    #region 数据发源地
    /// <summary>
    /// 金币数量
    /// </summary>
    public static ReactiveProperty<float> GameCoins = new ReactiveProperty<float>();
    /// <summary>
    /// 红包数量
    /// </summary>
    public static ReactiveProperty<int> MGameRedCoin = new ReactiveProperty<int>();
    /// <summary>
    ///余额
    /// </summary>
    public static ReactiveProperty<float> GameRedRmb = new ReactiveProperty<float>();
    /// <summary>
    /// 游戏关卡
    /// </summary>
    public static ReactiveProperty<int> GamePlayingLevel = new ReactiveProperty<int>();
    #endregion

    #region 构造
    public static void Init()
    {
        GameDataMgr.Init();
        GameCoins.Value = GameDataMgr.Simple.Data.Coin;
        MGameRedCoin.Value = GameRedCoin.GameRedCoinsSender.Value;
        // The level comes from Simple.MakingLevel in PlayerPrefs, not from Simple data's
        // GameLevel.
        GamePlayingLevel.Value = GameDataMgr.Simple.MakingLevel;
    }
    #endregion


}
