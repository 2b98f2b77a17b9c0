/*
 * Persists a small record of held money, red coins and a target value under a fixed key. LoadData
 * falls back to a new record when nothing is stored and saves at once, so the key exists after
 * Init.
 */
using System;
using UniRx;
using UnityEngine;
public class WithdrawGameLocalData : IData
{
    public string LocalKey
    {
        get
        {
            return "WithdrawGameLocalData_Key";
        }
    }

    public int DayAutoUpdateTime
    {
        get
        {
            return 0;
        }
    }

    public ReactiveProperty<bool> IsResetData { get; set; }

    public GameData mGameData { get; private set; }

    [System.Serializable]
    public class GameData
    {
        public float HaveRmb;
        public int HaveRedCoin;
        public float TargetWithdrawValue;
    }

    public void Init()
    {
        LoadData();
    }

    public void LoadData()
    {
        mGameData = BayatGames.SaveGamePro.SaveGame.Load<GameData>(this.LocalKey);
        if (mGameData == null)
        {
            mGameData = new GameData();
        }
        SaveData();
    } 

    public void SaveData()
    {
        BayatGames.SaveGamePro.SaveGame.Save<GameData>(this.LocalKey, mGameData);
    }
}
