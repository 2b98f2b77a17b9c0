/*
 * Routes the game's ad, statistics, play-time and device queries to the Android side through
 * virtual methods that subclasses can override to gate or extend each call. Most methods pass a
 * Java method name and arguments to the AndroidControl singleton. ShowSplash, ShowBanner and
 * CountOnLineTime instead call the current Unity activity directly through AndroidJavaClass.
 * Results come back later through AndroidControl.Message or Callback delegates rather than as
 * return values.
 */
using UnityEngine;
/// <summary>
/// Control_ADs_Base
/// 基类
/// </summary>
public class ADControlBase {

    //友盟统计-事件统计
    public virtual void SendEvent(string id)
    {
        // This check means the editor and other platforms make no Java call.
        if(Application.platform == RuntimePlatform.Android)
            Singlton<AndroidControl>.Instance.CallUmengOnEvent(id);
    }

    public virtual void SendEvent(string id,string value)
    {
        if(Application.platform == RuntimePlatform.Android)
            Singlton<AndroidControl>.Instance.CallUmengOnEvent(id,value);
    }

    public virtual void ShowMessageAd(string id)
    {
        if(Application.platform == RuntimePlatform.Android)
            Singlton<AndroidControl>.Instance.CallAndroidFunc("ShowMessageAdWithDPOnBottom", id);
    }

    public virtual void HideMessageAd()
    {
        if(Application.platform == RuntimePlatform.Android)
            Singlton<AndroidControl>.Instance.CallAndroidFunc("HideMessageAd");
    }

    public virtual void ShowSplash(string key)
    {
        // Gets the Unity player's current activity and invokes its ShowSplash method with the key
        // as the only argument.
        if(Application.platform == RuntimePlatform.Android)
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("ShowSplash", new object[] { key });
    }

    //初始化广告开关
    public virtual void GetInitADSwithInfo(string initKey,AndroidControl.Message message)
    {
        // The reply for initKey arrives later through message, not as a return value.
        Singlton<AndroidControl>.Instance.CallAndroidFunc_Message("GetExtraParams",initKey,message);
    }

    public virtual void ShowBanner(string key)
    {
        if(Application.platform == RuntimePlatform.Android)
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("ShowBanner", new object[] { key });
    }

    public virtual void HideBanner()
    {
        Singlton<AndroidControl>.Instance.CallAndroidFunc("HideBanner");
    }

    /// <summary>
    /// Readiness arrives asynchronously through message, so a caller cannot read it right after
    /// this call returns.
    /// </summary>
    public virtual void IsInterstitialReady(AndroidControl.Message message)
    {
        Singlton<AndroidControl>.Instance.CallAndroidFunc_message("IsInterstitialReady",message);
    }

    public virtual void ShowIntAd(string id)
    {
        IDebug.LogWarning("广告_播放插屏:" + id);
        Singlton<AndroidControl>.Instance.CallAndroidFunc("ShowInterstitial",id);
    }

    public virtual void IsRewardVideoReady(AndroidControl.Message message)
    {
        Singlton<AndroidControl>.Instance.CallAndroidFunc_message("IsRewardVideoReady",message);
    }

    /// <summary>
    /// complete must be supplied, while close and fail default to null; all three are forwarded
    /// unchanged to AndroidControl.
    /// </summary>
    public virtual void ShowRwAd(string id,
                                 AndroidControl.Callback complete,
                                 AndroidControl.Callback close = null,
                                 AndroidControl.Callback fail = null)
    {
        IDebug.LogWarning("广告_播放激励广告:" + id);
        Singlton<AndroidControl>.Instance.CallAndroidFunc("ShowRewardVideo",id,complete,close,fail);
    }

    //补单
    public virtual void BugItem(string id,AndroidControl.Callback complete,AndroidControl.Callback fail = null)
    {
    }

    //玩家在线时长统计
    public virtual void CountOnLineTime(long time)
    {
        // The long is boxed into the argument array and passed to the activity's SetAppDuration
        // method.
        if(Application.platform == RuntimePlatform.Android)
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("SetAppDuration", new object[] { time });
    }

    public virtual void GetGameSDKConfigInfo(AndroidControl.Message message)
    {
        Singlton<AndroidControl>.Instance.CallAndroidFunc_message("GetSDKConfigInfo",message);
    }

    public virtual void GetAndroidID(AndroidControl.Message message)
    {
        Singlton<AndroidControl>.Instance.CallAndroidFunc_message("GetAndroidId",message);
    }

    //QQ分享
    public virtual void Share_QQ() {

    }

    public virtual void Share_QQ_Ring() { }

    //友盟统计
    public virtual void UMStatistics(string id,string table = null)
    {
        // table may be null and is logged and forwarded as it is.
        IDebug.LogWarning("友盟统计:\nid:" + id + "\ntable:" + table);
        Singlton<AndroidControl>.Instance.CallAndroidOnEvent("UmengOnEvent",id,table);
    }

    //热云--玩家流失时长
    public virtual void ReYun_CountOnLineTime(int milliseconds)
    {
        // This duration is an int of milliseconds, unlike the long taken by CountOnLineTime.
        Singlton<AndroidControl>.Instance.CallAndroidReYun("SetAppDuration",milliseconds);
    }
}
