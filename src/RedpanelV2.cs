/*
 * Drives a two-stage red envelope panel: stage one offers an open button and a delayed close
 * button, and stage two shows the reward amounts with one of three button sets. OnEnter casts its
 * argument to Data and collapses every button to zero scale through InitPanelUI. It then shows one
 * stage according to the Data's show type. Every button click goes through SetPanelClickBtnEvent
 * to the caller's callback in Data, so reward handling lives with the caller. When stage two
 * appears, delayed timers reveal its buttons, advance the withdrawal progress bar and reveal a
 * pulsing hand hint once progress reaches 1, while a message ad follows the panel's lifecycle.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using System;

public class RedpanelV2 : BasePanel
{
    /// <summary>
    /// Static and shared by all instances. When false, the next OnEnter hides the video icon and
    /// sets it back to true, so one false suppresses the icon only once.
    /// </summary>
    public static bool IsShowVideoIcon = true; // 是否显示视频看完按钮

    /// <summary>
    /// BtnHide applies the hide scale instantly. BtnShow tweens to the show scale over mBtnShowTime
    /// with an OutBack ease.
    /// </summary>
    private static Vector3 mBtnHideScale = Vector3.zero;
    private static Vector3 mBtnShowScale = Vector3.one;
    private static float mBtnHideTime = 0;
    private static float mBtnShowTime = 0.25f;

    //按钮延迟显示时间
    private static float mBtnDelayShowTime = 0.25f;
    //关闭按钮延迟显示
    private static float CloseBtnDelayShowTime = 1f;
    /// <summary>
    /// Selects the stage OnEnter shows: One shows the first panel, and Two goes straight to the
    /// reward panel.
    /// </summary>
    public enum PanelShowType
    {
        One,
        Two
    }
    /// <summary>
    /// Passed with the panel to Data's callback to say which button was pressed. DoubleGetBtn has
    /// no stage prefix but is sent by the BtnInfo2 set in stage two.
    /// </summary>
    public enum PanelClickBtn
    {
        One_CloseBtn,
        One_OpenBtn,
        Two_CloseBtn,
        Two_OpenAginBtn,
        Two_DirectGetBtn,
        DoubleGetBtn,
        Two_GetBtn
    }
    /// <summary>
    /// BtnInfo0 reveals the single get button, BtnInfo1 the open-again button, and BtnInfo2 both
    /// the direct-get and double-get buttons.
    /// </summary>
    public enum TwoPanelBtnShowType
    {
        BtnInfo0,
        BtnInfo1,
        BtnInfo2,
    }
    /// <summary>
    /// Per-open arguments given to OnEnter and kept in mPanelData. Clicks, InitPanelUI, RefreshUI
    /// and the first TwoPanelIsShow overload all read it, so the panel must be entered before any
    /// of them run.
    /// </summary>
    public class Data
    {
        public PanelShowType MPanelShowType;
        public TwoPanelBtnShowType TwoPanelBtnShowType;
        public float RewardValue;
        /// <summary>
        /// True hides the time tip in OnEnter. Only the second constructor can set it to false.
        /// </summary>
        public bool IsHideTimeTip = true;
        public Action<RedpanelV2, PanelClickBtn> PanelClickBtnAction;
        public Data(PanelShowType mshowType, TwoPanelBtnShowType twoPanelBtnShowType, float mRewardValue, Action<RedpanelV2, PanelClickBtn> mClickAction)
        {
            this.RewardValue = mRewardValue;
            this.MPanelShowType = mshowType;
            this.TwoPanelBtnShowType = twoPanelBtnShowType;
            this.PanelClickBtnAction = mClickAction;
        }
        public Data(PanelShowType mshowType, TwoPanelBtnShowType twoPanelBtnShowType, float mRewardValue, bool misHideTimeTip, Action<RedpanelV2, PanelClickBtn> mClickAction)
        {
            this.IsHideTimeTip = misHideTimeTip;
            this.RewardValue = mRewardValue;
            this.MPanelShowType = mshowType;
            this.TwoPanelBtnShowType = twoPanelBtnShowType;
            this.PanelClickBtnAction = mClickAction;
        }
    }
    private Data mPanelData;
    [System.Serializable]
    public class OneInfo
    {
        public Transform OnePanel;
        public Button CloseBnt;
        public Button OpenBtn;
        public Transform VideoIcon;
        public Transform TimeTip;
        public Text WithdrawTip;
    }
    public OneInfo MOneInfo;
    [System.Serializable]
    public class TwoInfo
    {
        public Transform TwoPanel;
        public Button CloseBtn;
        public Transform RewardBg;
        public Text RewardValue;
        public Text HaveRmbValue;
    }
    public TwoInfo MTwoInfo;
    [System.Serializable]
    public class TwoBtnInfo0
    {
        [Tooltip("开心收下")]
        public Button GetBtn;
    }
    public TwoBtnInfo0 MTwoBtnInfo0;
    [System.Serializable]
    public class TwoBtnInfo1
    {
        [Tooltip("再开一次")]
        public Button OpenGainBtn;
    }
    public TwoBtnInfo1 MTwoBtnInfo1;
    [System.Serializable]
    public class TwoBtnInfo2
    {
        [Tooltip("直接领取")]
        public Button DirectGetBtn;
        [Tooltip("多倍奖励")]
        public Button DoubleGetBtn;
    }
    public TwoBtnInfo2 MTWoBtnInfo2;
    /// <summary>
    /// Pulsed endlessly by HanderAni from Start. It is hidden on enter, pause and quick exit, and
    /// shown only when withdrawal progress reaches 1 or more.
    /// </summary>
    [Header("提现手指引导")]
    public Transform mHander;
    private Sequence mseq;
    /// <summary>
    /// Filled image for withdrawal progress. UpdateWithrawSchdule tweens its fill and mirrors it as
    /// a percentage in RedSchduleText.
    /// </summary>
    public Image RedSchduleValue;
    public Text RedSchduleText;
    public Button SkipWithdrawPanelBtn;


    /// <summary>
    /// Start runs once per component, so the listeners are registered once however many times the
    /// panel is entered, and the hand pulse starts once.
    /// </summary>
    public void Start()
    {
        BtnSettting();
        HanderAni();
    }
    /// <summary>
    /// Maps each button to its PanelClickBtn value. The stage-two get button reports Two_GetBtn,
    /// and the double button reports DoubleGetBtn.
    /// </summary>
    void BtnSettting()
    {
        MOneInfo.CloseBnt.ButtonAddListener(() => { SetPanelClickBtnEvent(PanelClickBtn.One_CloseBtn); });
        MOneInfo.OpenBtn.ButtonAddListener(() => { SetPanelClickBtnEvent(PanelClickBtn.One_OpenBtn); });
        MTwoInfo.CloseBtn.ButtonAddListener(() => { SetPanelClickBtnEvent(PanelClickBtn.Two_CloseBtn); });
        MTwoBtnInfo0.GetBtn.ButtonAddListener(() => { SetPanelClickBtnEvent(PanelClickBtn.Two_GetBtn); });
        MTwoBtnInfo1.OpenGainBtn.ButtonAddListener(() => { SetPanelClickBtnEvent(PanelClickBtn.Two_OpenAginBtn); });
        MTWoBtnInfo2.DirectGetBtn.ButtonAddListener(() => { SetPanelClickBtnEvent(PanelClickBtn.Two_DirectGetBtn); });
        MTWoBtnInfo2.DoubleGetBtn.ButtonAddListener(() => { SetPanelClickBtnEvent(PanelClickBtn.DoubleGetBtn); });
        SetSkipWithdrawPanelBtn();
    }
    /// <summary>
    /// Shows stage one with its close button collapsed. When the guide step is above 0 and below 5,
    /// the video icon is hidden and the close button never appears. Otherwise the icon shows, and
    /// the close button grows in after CloseBtnDelayShowTime (1 second).
    /// </summary>
    public void OnePanelIsShow(bool isShow)
    {
        if (isShow)
        {
            MOneInfo.OnePanel.ShowCanvasGroup();
            IDebug.Log(Singlton<GuideMgr>.Instance.guideStep.Value);
            BtnHide(MOneInfo.CloseBnt);

            if(Singlton<GuideMgr>.Instance.guideStep.Value >0 && Singlton<GuideMgr>.Instance.guideStep.Value < 5)
            {
                MOneInfo.VideoIcon.HideCanvasGroup();
            }else
            {
                MOneInfo.VideoIcon.ShowCanvasGroup();
                Observable.Timer(TimeSpan.FromSeconds(CloseBtnDelayShowTime)).Subscribe(_ =>
                {
                    BtnShow(MOneInfo.CloseBnt);
                });
            }
        }
        else
        {
            MOneInfo.OnePanel.HideCanvasGroup();
        }
    }

    /// <summary>
    /// One pass shrinks the hand to 0.7 scale over 0.5 s and restores it over 0.5 s, a one-second
    /// pulse. SetLoops(-1) repeats it without end.
    /// </summary>
    void HanderAni()
    {
        mseq = DOTween.Sequence();
        mseq.Append(mHander.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.5f));
        mseq.Append(mHander.DOScale(Vector3.one, 0.5f));
        mseq.SetLoops(-1);

    }
    void IsShowHander (bool isShow)
    {
        if (isShow)
        {
            mHander.ShowCanvasGroup();
        }
        else
        {
            mHander.HideCanvasGroup();
        }
    }
    /// <summary>
    /// Pops stage two in from zero scale over 0.25 s, and after the same 0.25 s reveals the button
    /// set named in mPanelData and advances the withdrawal progress. The close button appears after
    /// 1 s only if isShowCloseBtn is true, and the message ad is requested at once. The button sets
    /// are not collapsed here; when called from OnEnter, InitPanelUI has already done that.
    /// </summary>
    public void TwoPanelIsShow(bool isShow,bool isShowCloseBtn = true)
    {
        if(isShow)
        {
            MTwoInfo.TwoPanel.localScale = Vector3.zero;
            MTwoInfo.TwoPanel.DOScale(Vector3.one, mBtnDelayShowTime).SetEase(Ease.OutBack);
            MTwoInfo.TwoPanel.ShowCanvasGroup();
            BtnHide(MTwoInfo.CloseBtn);
            Observable.Timer(TimeSpan.FromSeconds(mBtnDelayShowTime)).Subscribe(_ =>
            {
                switch (mPanelData.TwoPanelBtnShowType)
                {
                    case TwoPanelBtnShowType.BtnInfo0:
                        BtnShow(MTwoBtnInfo0.GetBtn);
                        break;
                    case TwoPanelBtnShowType.BtnInfo1:
                        BtnShow(MTwoBtnInfo1.OpenGainBtn);
                        break;
                    case TwoPanelBtnShowType.BtnInfo2:
                        BtnShow(MTWoBtnInfo2.DirectGetBtn);
                        BtnShow(MTWoBtnInfo2.DoubleGetBtn);
                        break;
                    default:
                        break;
                }

                float mValue1;
                float mValue2;
                // The two out values become the start and target of the progress bar tween. A
                // target of 1 or more reveals the hand hint.
                Singlton<Withdraw_RedSchduleMgr>.Instance.AutoAddRedSchdule(out mValue1,out mValue2);
                UpdateWithrawSchdule(mValue1,mValue2);
                if (mValue2 >= 1)
                {
                    IsShowHander(true);
                }
            }).AddTo(this);
            Observable.Timer(TimeSpan.FromSeconds(CloseBtnDelayShowTime)).Subscribe(_ =>
            {
                if(isShowCloseBtn)
                {
                    BtnShow(MTwoInfo.CloseBtn);
                }
               
            }).AddTo(this);

            GameAdControl.Instance.ShowMessageAd("msg");
        }
        else
        {
            MTwoInfo.TwoPanel.HideCanvasGroup();
        }
    }
    /// <summary>
    /// Variant where the caller names the button set directly instead of through Data. It collapses
    /// all four set buttons first so a previous set does not linger. It skips the scale-in and
    /// always reveals the close button after 1 s.
    /// </summary>
    public void TwoPanelIsShow(bool isShow,TwoPanelBtnShowType mShowType)
    {
        if (isShow)
        {
            BtnHide(MTwoBtnInfo0.GetBtn);
            BtnHide(MTwoBtnInfo1.OpenGainBtn);
            BtnHide(MTWoBtnInfo2.DirectGetBtn);
            BtnHide(MTWoBtnInfo2.DoubleGetBtn);
            MTwoInfo.TwoPanel.ShowCanvasGroup();
            Observable.Timer(TimeSpan.FromSeconds(mBtnDelayShowTime)).Subscribe(_ =>
            {
                switch (mShowType)
                {
                    case TwoPanelBtnShowType.BtnInfo0:
                        BtnShow(MTwoBtnInfo0.GetBtn);
                        break;
                    case TwoPanelBtnShowType.BtnInfo1:
                        BtnShow(MTwoBtnInfo1.OpenGainBtn);
                        break;
                    case TwoPanelBtnShowType.BtnInfo2:
                        BtnShow(MTWoBtnInfo2.DirectGetBtn);
                        BtnShow(MTWoBtnInfo2.DoubleGetBtn);
                        break;
                    default:
                        break;
                }
                float mValue1;
                float mValue2;
                Singlton<Withdraw_RedSchduleMgr>.Instance.AutoAddRedSchdule(out mValue1,out mValue2);
                UpdateWithrawSchdule(mValue1,mValue2);
                if(mValue2 >= 1)
                {
                    IsShowHander(true);
                }

            }).AddTo(this);
            Observable.Timer(TimeSpan.FromSeconds(CloseBtnDelayShowTime)).Subscribe(_ =>
            {
              BtnShow(MTwoInfo.CloseBtn);
            }).AddTo(this);
            GameAdControl.Instance.ShowMessageAd("msg");

        }
        else
        {
            MTwoInfo.TwoPanel.HideCanvasGroup();
        }
    }
    /// <param name="rewardValue"> 构建红包奖励金额</param>
    /// <param name="haveRmb"> 玩家所占持有金额</param>
    public void RefreshUI(float rewardValue,float haveRmb)
    {
        MTwoInfo.RewardValue.text = rewardValue.ToString("0.00") + "元";
        MTwoInfo.HaveRmbValue.text = haveRmb.ToString("0.00") + "元";
        float _mCurrreRmb = mPanelData.RewardValue;
        DOTween.To(() => _mCurrreRmb, x =>
         {
             _mCurrreRmb = x;
         }, rewardValue, 0.5f).OnUpdate(() => MTwoInfo.RewardValue.text = _mCurrreRmb.ToString("0.00") + "元");

        float _mCurrreHaveRmb = (haveRmb - _mCurrreRmb);
        DOTween.To(() => _mCurrreHaveRmb, x =>
        { _mCurrreHaveRmb = x; }, haveRmb, 0.5f).OnUpdate(() => MTwoInfo.HaveRmbValue.text = _mCurrreHaveRmb.ToString("0.00") + "元");
    }


    /// <summary>
    /// 设置按钮点击事件
    /// </summary>
    public void SetPanelClickBtnEvent(PanelClickBtn clickBtnType)
    {
        mPanelData.PanelClickBtnAction?.Invoke(this, clickBtnType);
    }
    /// <summary>
    /// 初始化面板UI
    /// </summary>
    public void InitPanelUI()
    {
        BtnHide(MOneInfo.CloseBnt);
        BtnHide(MTwoInfo.CloseBtn);
        BtnHide(MTwoBtnInfo1.OpenGainBtn);
        BtnHide(MTWoBtnInfo2.DirectGetBtn);
        BtnHide(MTWoBtnInfo2.DoubleGetBtn);
        BtnHide(MTwoBtnInfo0.GetBtn);
        BtnHide(MOneInfo.CloseBnt);
        BtnHide(MTwoInfo.CloseBtn);
        if(Singlton<MainGame>.Instance.TargetWithdrawValue.Value > 0)
        {
            MOneInfo.WithdrawTip.text = string.Format("还差{0}元可提现",Singlton<MainGame>.Instance.TargetWithdrawValue.Value.ToString("0.00"));

        }else
        {
            MOneInfo.WithdrawTip.text = null;
        }

        MTwoInfo.RewardValue.text = string.Format("{0}元", mPanelData.RewardValue.ToString("0.00"));
        MTwoInfo.HaveRmbValue.text = string.Format("{0}元", Singlton<MainGame>.Instance.HaveRmb.Value.ToString("0.00"));


    }
    void BtnHide(Button mbtn)
    {
        mbtn.transform.localScale = mBtnHideScale;
    }
    void BtnShow(Button mbtn)
    {
        mbtn.transform.DOScale(mBtnShowScale, mBtnShowTime).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// mPanelData is assigned before InitPanelUI and the stage methods because both read it. A
    /// non-Data argument makes the cast throw.
    /// </summary>
    public override void OnEnter(object data)
    {
        IsShowHander(false);

        base.OnEnter(data);
        mPanelData = (Data)data;
        InitPanelUI();
        switch (mPanelData.MPanelShowType)
        {
            case PanelShowType.One:
                OnePanelIsShow(true);
                TwoPanelIsShow(false);
                break;
            case PanelShowType.Two:
                OnePanelIsShow(false);
                TwoPanelIsShow(true);
                break;
            default:
                break;
        }
        if(mPanelData.IsHideTimeTip == false)
        {
            MOneInfo.TimeTip.ShowCanvasGroup();
        }else
        {
            MOneInfo.TimeTip.HideCanvasGroup();
        }
        // This runs after the stage is chosen and can override OnePanelIsShow's icon choice. A
        // one-shot false flag hides the icon. Otherwise the icon is shown when the guide step is 0
        // or less, or 5 or more, even when stage two is the active stage.
        if (IsShowVideoIcon == false)
        {
            IsShowVideoIcon = true;
            MOneInfo.VideoIcon.HideCanvasGroup();
        }
        else if (Singlton<GuideMgr>.Instance.guideStep.Value <= 0 || Singlton<GuideMgr>.Instance.guideStep.Value >= 5)
        {
            MOneInfo.VideoIcon.ShowCanvasGroup();
        }
    }

    /// <summary>
    /// The message ad is restored on resume only while stage two is visible, which matches where
    /// TwoPanelIsShow requests it.
    /// </summary>
    public override void OnSume()
    {
        base.OnSume();
        if (MTwoInfo.TwoPanel.IsShowCanvasGroup())
        {
            GameAdControl.Instance.ShowMessageAd("msg");
        }
    }

    public override void OnPause()
    {
        base.OnPause();
        GameAdControl.Instance.HideMessageAd();
        IsShowHander(false);
    }

    public override void OnExit()
    {
        base.OnExit();
        GameAdControl.Instance.HideMessageAd();
    }

    public override void OnQuickExit()
    {
        base.OnQuickExit();
        GameAdControl.Instance.HideMessageAd();
        IsShowHander(false);
    }
    /// <summary>
    /// The jump to the withdrawal panel is blocked with a tip until the saved guide step reaches
    /// 15. A counter event is also recorded when the step is below 6. Otherwise this panel is
    /// popped before the withdrawal panel is pushed.
    /// </summary>
    void SetSkipWithdrawPanelBtn()
    {
        //跳转至提现面板
        SkipWithdrawPanelBtn.ButtonAddListener(() =>
        {
            if(GameDataMgr.Simple.Data.GuideNowStep < 15)
            {
                ShowPublicTip.Instance.Show("请先完成引导");
                if(GameDataMgr.Simple.Data.GuideNowStep < 6)
                {
                    UmengDisMgr.Instance.CountOnNumber("66yuan_tx");
                }
              
                return;
            }
            UIPanelManager.Instance.PopPanel();
            UIPanelManager.Instance.PushPanel(PanelType.WithdrawPanel);

        });
    }
    /// <summary>
    /// Sets the fill to value1, then tweens it linearly to value2 over 0.5 s and prints the
    /// percentage on each update. A start of 1 or more restarts from 0, so a full bar animates up
    /// from empty. With the "00.00" format, a fill of 0.05 prints 05.00% and 0.6 prints 60.00%.
    /// </summary>
    public void UpdateWithrawSchdule(float value1, float value2)
    {
        if(value1 >= 1)
        {
            value1 = 0;
        }
        RedSchduleValue.fillAmount = value1;
        RedSchduleValue.DOFillAmount(value2, 0.5f).SetEase(Ease.Linear).OnUpdate(()=> {
            RedSchduleText.text = string.Format("{0}%",(RedSchduleValue.fillAmount*100f).ToString("00.00"));

        });
    }
}
