/*
 * Maps each requested level number to the level layout that is actually loaded. Levels 1 to 25 map
 * to themselves. Every level above 25 gets a random layout between 1 and 25. The mapping is stored
 * with SaveGame under one key, so a level keeps the same layout across sessions once it has been
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
using BayatGames.SaveGamePro;

public class LoopMapMgr
{
    private static LoopMapMgr mInstance;
    public static LoopMapMgr Instance { get {
            if (mInstance == null) {
                mInstance = new LoopMapMgr();
            }
            return mInstance;
        } }

    Dictionary<int, int> mDic_level_trueLeve;


    const string Key = "LoopMapMgr_key";

    public LoopMapMgr()
    {
        InitConfig();
    }

    private void InitConfig()
    {
        // The saved table is built only on first run. It is filled for levels 26 to 99 with values
        // from Random.Range(1, 26), which returns 1 to 25 because the integer maximum is
        // exclusive.
        mDic_level_trueLeve = SaveGame.Load<Dictionary<int, int>>(Key);
        if (mDic_level_trueLeve == null) {
            mDic_level_trueLeve = new Dictionary<int, int>(100);
            for(int index = 26; index < 100; index++)
            {
                mDic_level_trueLeve.Add(index, UnityEngine.Random.Range(1, 26));
            }
            SaveGame.Save(Key,mDic_level_trueLeve);
        }
    }

    /// <summary>
    /// Example: level 12 returns 12. Level 40 returns its stored layout, such as 7.
    /// </summary>
    public  int GetTrueLevel(int level)
    {
        if (level <= 25) {
            return level;
        }
        if (mDic_level_trueLeve.ContainsKey(level)) {
            return mDic_level_trueLeve[level];
        }
        else {
            // A level beyond the pre-filled range gets a new random layout, and the whole table is
            // saved again so the choice persists.
            mDic_level_trueLeve.Add(level, UnityEngine.Random.Range(1,26));
            SaveGame.Save(Key, mDic_level_trueLeve);
        }
        return mDic_level_trueLeve[level];
    }
}
