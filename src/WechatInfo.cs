/*
 * Static facade over WeXin.WeChatContral for WeChat initialisation, login, coin pushing,
 * withdrawal and sharing. It also holds reactive properties with the user profile and login state
 * for UI to observe. TixianHisotry fetches server withdrawal history through
 * AndroidStudio_weixin.Weixin150, records every entry with a positive count as withdrawn locally,
 * then re-initialises the daily-reward data and feeds it the same entries. Failures of that
 * request are ignored by its empty error callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public static class WechatInfo
{

    public static bool IsRunWechatCall { get; set; }


    /// <summary>
    /// 初始化
    /// </summary>
    public static void InitWecaht()
    {
        WeXin.WeChatContral.Instance.Init();
    }

    /// <summary>
    /// 匿名登录
    /// </summary>
    /// <param name="callback"></param>
    public static void AnonymousLogin(Action<bool> callback = null)
    {
        WeXin.WeChatContral.Instance.AnonymousLogin(callback);
    }

    /// <summary>
    /// 微信登录
    /// </summary>
    /// <param name="callback"></param>
    public static void Login(Action<bool> callback = null)
    {
        WeXin.WeChatContral.Instance.Login(callback);
    }

    /// <summary>
    /// These reactive properties start at their type defaults (null or 0) until set elsewhere.
    /// </summary>
    public static ReactiveProperty<string> UserName = new ReactiveProperty<string>();
    public static ReactiveProperty<string> UserUrl = new ReactiveProperty<string>();
    public static ReactiveProperty<string> UserID = new ReactiveProperty<string>();
    public static ReactiveProperty<Sprite> UserUrl_sprite = new ReactiveProperty<Sprite>();
    public static ReactiveProperty<int> User_ConverCoin = new ReactiveProperty<int>();


    /// <summary>
    /// 微信是否已经登录
    /// </summary>
    public static ReactiveProperty<bool> mWexinIsLogin = new ReactiveProperty<bool>(false);

    /// <summary>
    /// Starts null and has no writer in this class.
    /// </summary>
    public static ReactiveProperty<string> mWithdrawHistoryData = new ReactiveProperty<string>();

    /// <summary>
    /// 请求提现历史记录
    /// </summary>
    public static void TixianHisotry()
    {

        var mPanel = Singlton<WithdrawPanel_Data>.Instance;

        AndroidStudio_weixin.Weixin150.WeixinTixianHistory((history) => {

            // Only entries with a positive count are treated as completed withdrawals.
            foreach (var item in history.data)
            {
                if (item.count > 0)
                {
                    // When UpdateWithdrawInfo returns false, the key is recorded through
                    // WithdrawPanel_Data.WithdrawSucc instead, which creates the entry if needed
                    // and saves.
                    if (!Singlton<ShareRedSchduleData>.Instance.UpdateWithdrawInfo(item.waKey))
                    {
                        mPanel.WithdrawSucc(item.waKey);
                    }
                }
            }

            //天天领奖验证
            UIDayReward.UI_DayRewardData.Init();
            // A second pass so each entry's exception is caught on its own and the remaining
            // entries still update; each key is sent with 100 and true.
            foreach (var item in history.data)
            {
                try
                {
                    if (item.count > 0)
                    {
                        UIDayReward.UI_DayRewardData.Data.UpdateInfo(item.waKey, 100, true);
                    }
                }
                catch (Exception)
                {

                }
            }
        }, (errorinfo) => {

        });
    }


    public static readonly int Rmb_ConverCoin_Ratio = 10_000;

    /// <summary>
    /// 推送1万硬币数量(coin*10000)
    /// </summary>
    /// <param name="coins"></param>
    /// <param name="maxLv"></param>
    public static void PushConverCoin(int coins, int maxLv, Action<bool> callback)
    {
        // Coins, maxLv and callback are passed through unchanged.
        WeXin.WeChatContral.Instance.PushCoins(coins, maxLv, callback);
    }

    /// <summary>
    /// 弃用
    /// </summary>
    /// <param name="coins"></param>
    /// <param name="callback"></param>
    [Obsolete("已弃用",true)]
    public static void Withdraw(int coins, Action<bool> callback)
    {
    }


    /// <summary>
    /// 微信提现
    /// </summary>
    /// <param name="key">钱包key</param>
    /// <param name="pushState">微信推送状态</param>
    /// <param name="errorcode">推送失败原因</param>
    public static void WeixinTixian(string key,Action<bool> pushState, Action<WeXin.ErrorCode> errorcode)
    {
        WeXin.WeChatContral.Instance.WeixinTixian(key,pushState, errorcode);
    }

    public static void AddLocalWithdrawHistory(float value)
    {
        // Records the amount with a fixed second argument of 1.
        WeXin.WeChatContral.Instance.AddWithdrawData(value, 1);
    }

    public static float GetWithdrawTarget()
    {
       return  WeXin.WeChatContral.Instance.WithdrawTarget;
    }

    /// <summary>
    /// 取得微信提现记录
    /// </summary>
    /// <returns></returns>
    public static List<float> GetWithdrawHisotryInfo()
    {
        return WeXin.WeChatContral.Instance.GetWithdrawInfo();
    }



    /// <summary>
    /// 分享文本
    /// </summary>
    /// <param name="dir"></param>
    public static void Share_Text(string dir)
    {
        // Shares text with no completion or failure callbacks.
        WeXin.WeChatContral.Instance.Share(dir, null, null);
    }

    /// <summary>
    /// 分享网页
    /// </summary>
    /// <param name="url"></param>
    /// <param name="tittle"></param>
    /// <param name="dir"></param>
    /// <param name="shareType"></param>
    public static void Share_Web(string url, string tittle, string dir, int shareType)
    {
        WeXin.WeChatContral.Instance.Share_Web(url, tittle, dir, shareType);
    }
}
