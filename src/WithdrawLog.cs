/*
 * Singleton record of withdraw keys already paid, saved with SaveGame under one fixed key. The
 * constructor loads the saved dictionary or starts empty. LocalAddInfo adds a key and saves the
 * whole dictionary, and IsWithdraw tests whether a key is present. Stored values are only ever
 * true.
 */
using System.Collections.Generic;
using UnityEngine;
using BayatGames.SaveGamePro;
using WeXin;
/// <summary>
/// 本地记录提现情况
/// </summary>
public class WithdrawLog : Singlton<WithdrawLog>
{
    static string mLocalkey = "WithdrawLogDataKey";

    Dictionary<string,bool> mDic_WithdrawkeyInfo;


    public WithdrawLog()
    {
        mDic_WithdrawkeyInfo = SaveGame.Load<Dictionary<string, bool>>(mLocalkey);
        if (mDic_WithdrawkeyInfo==null)
        {
            mDic_WithdrawkeyInfo = new Dictionary<string, bool>();
        }
    }

    /// <summary>
    /// 从服务器更新记录情况
    /// </summary>
    public void UpdateFromServer()
    {

    }

    /// <summary>
    /// 将成功提现记录存储到本地
    /// </summary>
    /// <param name="key"></param>
    public void LocalAddInfo(string key)
    {
        // A repeated key returns without saving again.
        if (mDic_WithdrawkeyInfo.ContainsKey(key))
        {
            return;
        }
        mDic_WithdrawkeyInfo.Add(key, true);

        //将记录存储到本地
        SaveGame.Save<Dictionary<string, bool>>(mLocalkey, mDic_WithdrawkeyInfo);
    }

    /// <summary>
    /// 是否已提取
    /// </summary>
    /// <returns></returns>
    public bool IsWithdraw(string key)
    {
        if (mDic_WithdrawkeyInfo.ContainsKey(key))
        {
            return true;
        }
        return false;
    }
}
