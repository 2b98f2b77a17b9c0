/*
 * Lazily created singleton that forwards ad, event, purchase and statistics calls to one
 * ADControl_one held as ADControlBase. While the static IsCloseAD is true, message, interstitial,
 * splash and banner requests are dropped, and a rewarded request skips the ad but still runs
 * complete and credits one video through MainGame. Hide calls and info queries always pass
 * through.
 */
using UnityEngine;
using Newtonsoft.Json;
using LitJson;


public class GameAdControl
{
    private static GameAdControl mInstance;
    private ADControlBase mADControlBase;

    public static GameAdControl Instance
    {
        get { if (mInstance == null) { mInstance = new GameAdControl(); } return mInstance; }
    }

    /// <summary>
    /// Static so other code, such as the wake-up listener, can check it without the instance;
    /// nothing in this class sets it back to false.
    /// </summary>
    public static bool IsPlayerAding = false;//播放广告
    public static bool IsCloseAD = true;//是否都不显示广告

    public GameAdControl()
    {
        mADControlBase = new ADControl_one();
    }
    public void SendEvent(string id)
    {
        mADControlBase.SendEvent(id);
    }
    public void SendEvent(string id, string value)
    {
        mADControlBase.SendEvent(id, value);
    }

    public virtual void ShowMessageAd(string id)
    {
        if (IsCloseAD)
            return;
        mADControlBase.ShowMessageAd(id);
    }
    public void HideMessageAd()
    {
        mADControlBase.HideMessageAd();
    }
    public void GetInitADSwithInfo(string initKey, AndroidControl.Message message)
    {
        mADControlBase.GetInitADSwithInfo(initKey, message);
    }

    public void ShowIntAd(string id, bool isBanPin = false)
    {
        if (IsCloseAD)
            return;

        IsPlayerAding = true;
        mADControlBase.ShowIntAd(id);
    }
    public void ShowRwAd(string id, AndroidControl.Callback complete, AndroidControl.Callback close = null, AndroidControl.Callback fail = null)
    {
        // Raised even when ads are closed, unlike ShowIntAd, which returns before touching it.
        IsPlayerAding = true;
        if (IsCloseAD)
        {
            if (complete != null)
            {
                complete();
            }
            MainGame.Instance.AddVideos(1);

            return;
        }
        // Appending to the delegate makes the video credit run after the caller's callback, and it
        // still runs when complete is null because += on null yields just this lambda.
        complete += () =>
        {
            MainGame.Instance.AddVideos(1);
        };
        mADControlBase.ShowRwAd(id, complete, close, fail);
    }
    public void ShowSplash(string key)
    {
        if (IsCloseAD)
            return;

        mADControlBase.ShowSplash(key);
    }
    public void ShowBanner(string key)
    {
        if (IsCloseAD)
            return;

        mADControlBase.ShowBanner(key);
    }
    public void HideBanner()
    {
        mADControlBase.HideBanner();
    }
    public void BugItem(string id, AndroidControl.Callback complete, AndroidControl.Callback fail = null)
    {
        mADControlBase.BugItem(id, complete, fail);
    }
    public void UMStatistics(string id, string table = null)
    {
        mADControlBase.UMStatistics(id, table);
    }

    //获取初始广告配置信息
    public void GetAdInfo(string key, AndroidControl.Message message)
    {
        mADControlBase.GetInitADSwithInfo(key, message);
    }

    public void CountOnLineTime(int seconds)
    {
        // The backend takes milliseconds, so 30 seconds is passed as 30000.
        mADControlBase.CountOnLineTime(seconds * 1000);
    }

    public void GetSDKInfo(AndroidControl.Message message)
    {
        mADControlBase.GetGameSDKConfigInfo(message);
    }

    public void GetAndroidID(AndroidControl.Message message)
    {
        mADControlBase.GetAndroidID(message);
    }
}
