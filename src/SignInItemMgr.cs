/*
 * Lazily created singleton that loads today's sign-in state at construction and turns clicks on
 * day items into a sign-in. Items write a day number into ClickIndex. When today is still open,
 * the subscriber records the sign-in and raises TodayIsHadSign, UpdateSignItem and
 * IsShowSignReward, which the items observe.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SignInItemMgr
{
    public class SignInInfo
    {
        public int Index;
        public bool IsComplete;
    }

    static SignInItemMgr mInstance;
    //单例
    public static SignInItemMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new SignInItemMgr();
            }
            return mInstance;
        }
    }



    /// <summary>
    /// UpdateSignItem is a counter raised by one per sign-in, so every sign-in changes its value
    /// and notifies.
    /// </summary>
    public ReactiveProperty<int> ClickIndex = new ReactiveProperty<int>();
    public ReactiveProperty<int> UpdateSignItem = new ReactiveProperty<int>();
    public ReactiveProperty<bool> TodayIsHadSign = new ReactiveProperty<bool>();
    public ReactiveProperty<bool> IsShowSignReward = new ReactiveProperty<bool>(false);

    public int TodaySignIndex = 0;

    Tool.Utils.Sign.SignIn mSignin = new Tool.Utils.Sign.SignIn(true, 7);
    public SignInItemMgr()
    {
        mInit();
    }

    public void Init()
    {

    }

    void mInit()
    {
        var signInfo = mSignin.GetSignInfo_order();
        IDebug.Log($"签到信息:第{signInfo.SigninIndex}天,是否签到:{signInfo.IsHadSingin}");
        TodaySignIndex = signInfo.SigninIndex;
        TodayIsHadSign.Value = signInfo.IsHadSingin;

        // ReactiveProperty pushes its current value on subscribe, so the initial 0 arrives here at
        // once and is ignored.
        ClickIndex.Subscribe(value =>
        {
            if (value == 0)
            {
                return;
            }
            // Example with TodaySignIndex 3: clicking day 2 only logs. Day 3 signs if not yet
            // done. Day 5 also signs today if not yet done, because only the current time is
            // recorded.
            if (value < TodaySignIndex)
            {
                IDebug.LogError(value + "当前按钮已经签到");
                //调用失败
            }
            else if (value == TodaySignIndex)
            {
                if (TodayIsHadSign.Value)
                {
                    IDebug.LogError(value + "当前按钮已经签到");
                    //调用失败
                }
                else
                {
                    IDebug.LogError(value + "本日没有签到->自动签到");
                    mSignin.AddSignIn(GameTime.GameClock.NowTime);
                    TodayIsHadSign.Value = true;
                    UpdateSignItem.Value += 1;
                    // ReactiveProperty skips repeated equal values and this flag is never reset
                    // here, so a later true does not notify again.
                    IsShowSignReward.Value = true;
                }

            }
            else
            {
                if (!TodayIsHadSign.Value)
                {
                    IDebug.LogError(value + "本日没有签到->自动签到");
                    mSignin.AddSignIn(GameTime.GameClock.NowTime);
                    TodayIsHadSign.Value = true;
                    UpdateSignItem.Value += 1;
                    IsShowSignReward.Value = true;
                }
            }

        });
    }
}
