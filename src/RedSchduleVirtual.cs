/*
 * Static glue for the red-packet and share panels. Button handlers push and pop rule panels on the
 * UI stacks. Rule texts are read from table text split on '@' and cached in static lists that live
 * for the whole run. The share screen's video, withdraw and progress queries are routed to the ad,
 * WeChat and game-data services.
 */
using System;
using System.Collections.Generic;
using EasyExcelGenerated;
using static EasyExcelExtension;
using UnityEngine;

public class RedSchduleVirtual
{
    #region 分享界面数据
    /// <summary>
    /// Slider移动时间Delay
    /// </summary>
    public const float SliderMoveSpeed = 0.5f;
    /// <summary>
    /// 弹窗窗口延迟时间
    /// </summary>
    public const float ShowWindowsDelayTime = 0.5f;

    #region 红包进度的规则信息
    /// <summary>
    /// 红包进度规则
    /// </summary>
    private static List<string> mRedSchduleRule;
    /// <summary>
    /// 分享规则文本缓存
    /// </summary>
    private static List<string> mExcelShareRuleText;
    #endregion
    #endregion
    #region 提交请求
    /// <summary>
    /// 提交请求
    /// </summary>
    /// <param name="pushKey">Push key.</param>
    /// <param name="PushState">Push state.</param>
    public static void PushWithdraw(string pushKey, Action<bool> PushState)
    {
        IDebug.LogError("编写提现方法");
    }
    #endregion

    #region 红包进度相关数据[置空部分规则，采用Excel配置，全局接口如下]

    /// <summary>
    /// 问号按钮的逻辑
    /// </summary>
    public static void RedSchdulePanel_QuestionBtnLogic()
    {
        // The rule text is split on '@' only on first use; later opens reuse the same list.
        if (mRedSchduleRule == null)
            mRedSchduleRule = new List<string>(EffDataMgr.Get<GameRuleExcelData>("HongbaojinduRule").Text.Split('@'));
        GameObject mGameObject =  Singlton<UIStackOnRedSchdule>.Instance.PushPanelAndGetThis(UIStackOnRedSchdule.Type.rule, false, null).gameObject;
        // Either button of the rule panel pops it off the red-packet stack.
        mGameObject.GetComponent<RedSchdule_Rule>().EnterPanelUpdate(mRedSchduleRule, clickTpye =>{
            Singlton<UIStackOnRedSchdule>.Instance.Pop();
        });
    }

    /// <summary>
    /// 关闭按钮的逻辑
    /// </summary>
    public static void RedSchdulePanel_CloseBtnLogic()
    {
        Singlton<UIStackOnRedSchdule>.Instance.Pop();
    }
    #endregion

    #region 红包分享数据（削减部分Excel配置）
    private static List<string> mShareRuleInfo
    {
        get {
            // This list is filled lazily in the same way, and each '@'-separated segment becomes
            // one line in the rule panel.
            if(mExcelShareRuleText == null)
            {
                string[] mTemp = EffDataMgr.Get<GameRuleExcelData>("MeirijiangliRule").Text.Split('@');
                mExcelShareRuleText = new List<string>(mTemp.Length);
                foreach (string item in mTemp)
                {
                    mExcelShareRuleText.Add(item);
                }
            }
            return mExcelShareRuleText;
        }}
    /// <summary>
    /// 是否展示知道了
    /// </summary>
    /// <value><c>true</c> if this instance is show know button; otherwise, <c>false</c>.</value>
    public static bool IsShowKnowBtn { get; private set; }

    public static void ShareSchdule_CloseBtn()
    {
        // Closing happens in two layers: first the top panel of the share stack, then the panel
        // held by UIPanelManager.
        Singlton<UIStackOnShareSchdule>.Instance.Pop();
        UIPanelManager.Instance.PopPanel();
    }

    public static void ShareSchdule_QuestionBtn()
    {
        GameObject mGameObject = Singlton<UIStackOnShareSchdule>.Instance.PushPanelAndGetThis(UIStackOnShareSchdule.Type.rule, true, null).gameObject;
        mGameObject.GetComponent<RedSchdule_Rule>().EnterPanelUpdate(mShareRuleInfo, clickTpye => {
            Singlton<UIStackOnShareSchdule>.Instance.Pop();
        });
    }

    public static void ShareSchdule_VideoBtn(Action<bool> videoSuccess)
    {
        // Only the success callback is supplied, so videoSuccess is invoked with true and never
        // with false here.
        GameAdControl.Instance.ShowRwAd("daily_award_video",
        () =>
        {
            videoSuccess.Invoke(true);
        }, null, null);
    }

    public static string TodayGetInfo()
    {
        // The float overload of Random.Range gives a value from 50 to 100, shown with two
        // decimals; for example, 73.456 becomes "73.46元".
        return string.Format("{0}元", UnityEngine.Random. Range(50, 100f).ToString("0.00"));
    }

    /// <summary>
    /// 响应提现错误
    /// </summary>
    /// <param name="pushkey">Pushkey.</param>
    /// <param name="withdrawSucess">Withdraw sucess.</param>
    public static void ShareSchdule_WithdrawBtn(string pushkey, Action<bool,bool> withdrawSucess)
    {
        // A success calls back with (true, true). Error codes 209 and 402 call back with (true,
        // false) and show the repeat-withdraw tip. Any other error only shows the failure tip and
        // does not call back.
        WechatInfo.WeixinTixian(pushkey, pushState =>
        {
            if (pushState)
            {
                withdrawSucess.Invoke(true,true);
                ShowPublicTip.Instance.Show("提现成功");
            }
        }, errorcode =>
        {
            //请求已提交，请耐心等待申请审核  APPID校验失败  WXCODE校验失败
            if (errorcode.Code == 209 || errorcode.Code == 402)
            {
                withdrawSucess.Invoke(true,false);
                ShowPublicTip.Instance.Show("重复提现");
                return;
            }
            ShowPublicTip.Instance.Show("提现失败");
        });
    }

    public static float ShareSchdule_SliderValue(out int nowValue, out int TargetValue)
    {
        // Progress is one less than MakingLevel, measured against a fixed 100. For example,
        // MakingLevel 26 gives nowValue 25 and returns 0.25.
        int reallNowValue = GameDataMgr.Simple.MakingLevel - 1;
        int mTargetValue = 100;

        nowValue = reallNowValue;
        TargetValue = mTargetValue;
        return reallNowValue / (float)mTargetValue;
    }
    #endregion

}
