/*
 * Records timestamped calls under string keys in two separate dictionaries, one filled by
 * AddUmengData and one by AddADdata, and writes both to SaveGamePro storage under fixed keys after
 * every add. The constructor loads both dictionaries first and replaces a missing one with an
 * empty dictionary. Within each key the entries get consecutive Index numbers starting at 1.
 * GameLoginfoMgr is a lazily created singleton that owns one GameLogInfo and forwards adds to it.
 * GetHistoryInfo flattens both stores and passes each list to LitJson.JsonMapper.ToJson.
 */
using System;
using System.Collections.Generic;
using BayatGames.SaveGamePro.DataTypes;

public class GameLogInfo
{
    /// <summary>
    /// One recorded call: Index is its 1-based position in its key's list, and CallTime is read
    /// from GameTime.GameClock.NowTime when it is added.
    /// </summary>
    [Serializable]
    public class LogInfo{
        public string key;
        public int Index;
        public string Dir;
        public DateTime CallTime;
    }


    /// <summary>
    /// Both dictionaries are replaced by whatever LoadLocalData returns in the constructor, so
    /// these initial instances only matter if that load is skipped.
    /// </summary>
    Dictionary<string,List<LogInfo>> mDic_Umengdata = new Dictionary<string, List<LogInfo>>();
    Dictionary<string,List<LogInfo>> mDic_ADdata = new Dictionary<string, List<LogInfo>>();

    /// <summary>
    /// Storage keys for the two dictionaries; data saved under a different key is not found by
    /// LoadLocalData.
    /// </summary>
    static string mUmengKey = "LOGINFO_UMENG";
    static string mADkey = "LOGINFO_AD";

    public GameLogInfo()
    {
        LoadLocalData();
    }

    #region 友盟
    public void AddUmengData(string key){
        AddLogInfo(key,mDic_Umengdata);
        SaveLocalData();
    }

    public List<LogInfo> GetUmengDataInfo(){
       return GetLogInfo(mDic_Umengdata);
    }
    #endregion

    #region 广告
     public void AddADdata(string key){
        AddLogInfo(key,mDic_ADdata);
        SaveLocalData();
    }

    public List<LogInfo> GetAdInfo(){
       return GetLogInfo(mDic_ADdata);
    }
    #endregion


    #region 工具
    void AddLogInfo(string key,Dictionary<string,List<LogInfo>> mdic){
        // A null result is taken to mean this key has no entries yet.
        var currentInfo = mdic.TryGet(key);
       
        if(currentInfo == null){
            currentInfo = new List<LogInfo>();
            var log = new LogInfo(){key = key,Index = 1,CallTime = GameTime.GameClock.NowTime};
            currentInfo.Add(log);
            mdic.Add(key,currentInfo);
        }else{
            // The next Index continues from the last entry rather than from Count: if the last
            // Index is 3, the new entry gets 4.
            int mLastIndex = currentInfo[currentInfo.Count - 1].Index;
            var log = new LogInfo(){key = key,Index = mLastIndex + 1,CallTime = GameTime.GameClock.NowTime};
            currentInfo.Add(log);
            mdic[key] = currentInfo;
        }

        SaveLocalData();
    }

    /// <summary>
    /// Builds a new list holding every key's entries, key by key in dictionary order, then in
    /// insertion order within a key; the LogInfo objects are the stored ones, not copies.
    /// </summary>
    List<LogInfo> GetLogInfo(Dictionary<string,List<LogInfo>> mdic){
        List<LogInfo> mInfo = new List<LogInfo>();
        foreach (var item in mdic)
        {
            foreach (var item2 in item.Value)
            {
               mInfo.Add(item2);
            }
        }
        return mInfo;
    }

    //加载本地数据
    void LoadLocalData(){
       mDic_Umengdata = BayatGames.SaveGamePro.SaveGame.Load<Dictionary<string,List<LogInfo>>>(mUmengKey);
       mDic_ADdata = BayatGames.SaveGamePro.SaveGame.Load<Dictionary<string,List<LogInfo>>>(mADkey);
       // A null load result is replaced so that AddLogInfo and GetLogInfo never see a null
       // dictionary.
       if(mDic_Umengdata == null){
           mDic_Umengdata = new Dictionary<string, List<LogInfo>>();
       }
       if(mDic_ADdata == null){
           mDic_ADdata = new Dictionary<string, List<LogInfo>>();
       }
    }

    //保存
    void SaveLocalData(){
        BayatGames.SaveGamePro.SaveGame.Save<Dictionary<string,List<LogInfo>>>(mUmengKey,mDic_Umengdata);
        BayatGames.SaveGamePro.SaveGame.Save<Dictionary<string,List<LogInfo>>>(mADkey,mDic_ADdata);
    }

    #endregion
    

    
}

public class GameLoginfoMgr
{

    static GameLoginfoMgr mInstance;
    public static GameLoginfoMgr Instance{
        get{
            if(mInstance == null){
                mInstance = new GameLoginfoMgr();
            }
            return mInstance;
        }
    }

    public GameLoginfoMgr()
    {
        mInfo = new GameLogInfo();
    }

    public static void AutoInit(){
        Instance.Init();
    }

    public void Init(){}


    GameLogInfo mInfo;

    public void AddUmengInfo(string key){
        mInfo.AddUmengData(key);
    }

    public void AddADInfo(string key){
        mInfo.AddADdata(key);
    }

    public void GetHistoryInfo(){

       var Umeng = mInfo.GetUmengDataInfo();
       var AD = mInfo.GetAdInfo();

       LitJson.JsonMapper.ToJson(Umeng);
       LitJson.JsonMapper.ToJson(AD);
      
    }



}
