/*
 * Keeps a persistent count of launches, stored with SaveGamePro under a fixed key. The singleton
 * is created lazily on first access to Instance. Creating it loads the saved Data, increments
 * EnterGames and writes the new count back.
 */
using UnityEngine;

public class ADControlDataMgr
{
    private static ADControlDataMgr mInstance;
    public static ADControlDataMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ADControlDataMgr();
            }
            return mInstance;
        }
    }

    public Data mData
    {
        get;
        private set;
    }

    /// <summary>
    /// When Load yields null, a new Data starts at 0, so the first launch leaves EnterGames at 1
    /// and the next launch leaves it at 2.
    /// </summary>
    public ADControlDataMgr()
    {
        LoadData();

        mData.EnterGames++;
        SaveData();
    }

    public void Init()
    {

    }

    void LoadData()
    {
        mData = BayatGames.SaveGamePro.SaveGame.Load<Data>(LocalKey);
        if (mData == null)
        {
            mData = new Data();
        }
        SaveData();
    }

    void SaveData()
    {
        if (mData == null)
        {
            return;
        }
        BayatGames.SaveGamePro.SaveGame.Save(LocalKey,mData);
    }

    static string LocalKey = "GAME_ADCONTROL_KEY";

    public class Data
    {
        public int EnterGames;
    }
}
