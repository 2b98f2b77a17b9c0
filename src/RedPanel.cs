/*
 * Runs a two-stage red-envelope reward panel: stage one offers open and close buttons, and stage
 * two shows the reward amount and balance and credits the reward when it closes. OnEnter(object)
 * casts the incoming PanelData, fills the texts and shows stage one. For PanelShowType.Two it goes
 * straight to stage two through OpenReward. The button handlers wired in MAwake all read
 * mPanelData, so OnEnter(object) must run before any click. Version2 data switches between
 * rewarded-video and interstitial ads using a counter kept in PlayerPrefs, and leaving the panel
 * can show an interstitial, hides the message ad and runs the data's callback.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class RedPanel : BasePanel
{
    /// <summary>
    /// Stage-one widgets, shown when the panel enters and hidden by OpenReward.
    /// </summary>
    [Serializable]
    public class One//关闭界面
    {
        public Transform OneTrans;
        [Tooltip("关闭按钮")]
        public Button CloseBtn;
        [Tooltip("打开按钮")]
        public Button OpenBtn;
        [Tooltip("提示文本")]
        public Text TipText;
        public Transform VideoIocn;
        public Transform InitKeyTip;
    }
    /// <summary>
    /// Stage-two widgets: ClickBtn is revealed for non-Version2 data, BtnType1 for Version2
    /// One_Two, and BtnType2_1 with BtnType2_2 for Version2 Two.
    /// </summary>
    [Serializable]
    public class Two
    {
        public Transform TwoTrans;
        [Tooltip("关闭按钮")]
        public Button CloseBtn;
        [Tooltip("奖励金额文本")]
        public Text RewardValueText;
        [Tooltip("红包余额文本")]
        public Text RemainValueText;
        [Tooltip("开心收下")]
        public Button ClickBtn;
        [Tooltip("CenterArea")]
        public Transform CenterArea;

        public Button BtnType1;
        public Button BtnType2_1;
        public Button BtnType2_2;
    }

    [Serializable]
    public class PanelData
    {
        public bool IsVersion2;
        /// <summary>
        /// Obsolete with error set to true, so any call to this or the other constructors below
        /// fails to compile.
        /// </summary>
        [Obsolete("", true)]
        public PanelData(string videokey, string initkey, PanelShowType mtype = PanelShowType.One_Two, Action mAction = null)
        {
            TargetWithdrawDis = Singlton<MainGame>.Instance.TargetWithdrawValue.Value;
            // The reward is derived from the current HaveRmb value, and the balance is read from
            // that same value.
            RewardValue = Singlton<MainGame>.Instance.GetGameRedRmb(Singlton<MainGame>.Instance.HaveRmb.Value);
            AllRmb = Singlton<MainGame>.Instance.HaveRmb.Value;
            PanelShowType = mtype;
            OnePanelVideoKey = videokey;
            ExitPanelInitkey = initkey;
            mDeleAcion = mAction;
        }
        [Obsolete("", true)]
        public PanelData(float mtaragedis, float mrewardValue, float mallrmb, PanelShowType mType = PanelShowType.One_Two)
        {
            TargetWithdrawDis = mtaragedis;
            RewardValue = mrewardValue;
            AllRmb = mallrmb;
            PanelShowType = mType;
            OnePanelVideoKey = null;
            ExitPanelInitkey = null;
        }
        [Obsolete("", true)]
        public PanelData(float mtaragedis, float mrewardValue, float mallrmb, string mvideokey, string minitkey, PanelShowType mType = PanelShowType.One_Two)
        {
            TargetWithdrawDis = mtaragedis;
            RewardValue = mrewardValue;
            AllRmb = mallrmb;
            PanelShowType = mType;
            OnePanelVideoKey = mvideokey;
            ExitPanelInitkey = minitkey;
        }
        [Obsolete("", true)]
        public PanelData(PanelShowType mShowType, float mtargetDis, float mrewardValue, float mAllrmb, string[] ads)
        {
            IsVersion2 = true;
            PanelShowType = mShowType;
            TargetWithdrawDis = mtargetDis;
            RewardValue = mrewardValue;
            AllRmb = mAllrmb;
            // The ads array must hold at least four entries in this order: stage-one video,
            // stage-one interstitial, stage-two video, stage-two interstitial; a shorter array
            // throws IndexOutOfRangeException.
            Version2_OnePanelvideokey = ads[0];
            Version2_OnePanelInitkey = ads[1];
            Version2_TwoPanelVideokey = ads[2];
            Version2_TwoPanelInitKey = ads[3];
        }
        [Obsolete("", true)]
        public PanelData(PanelShowType mShowType, float mtargetDis, float mrewardValue, float mAllrmb, string[] ads, Action<PanelBtnClickType> mClickBtnType)
        {
            IsVersion2 = true;
            PanelShowType = mShowType;
            TargetWithdrawDis = mtargetDis;
            RewardValue = mrewardValue;
            AllRmb = mAllrmb;
            Version2_OnePanelvideokey = ads[0];
            Version2_OnePanelInitkey = ads[1];
            Version2_TwoPanelVideokey = ads[2];
            Version2_TwoPanelInitKey = ads[3];
            ClickAction = mClickBtnType;
        }


        public static string OnePanelCloseKey;
        public static string TwoPanelCloseKey;
        public float TargetWithdrawDis; //提现差额
        public float RewardValue; //当前奖励金额
        public float AllRmb;    //红包余额
        public PanelShowType PanelShowType; //面板触发类型

        public string OnePanelVideoKey;    //开启红包视频
        public string ExitPanelInitkey;    //关闭红包键值

        /// <summary>
        /// Invoked from OnExit after the ad calls.
        /// </summary>
        public Action mDeleAcion;
        /// <summary>
        /// Invoked after PopPanel by either close button with the stage that was closed.
        /// </summary>
        public Action<PanelBtnClickType> ClickAction;

        public string Version2_OnePanelvideokey;
        public string Version2_OnePanelInitkey;
        public string Version2_TwoPanelVideokey;
        public string Version2_TwoPanelInitKey;
    }

    public enum PanelBtnClickType
    {
        Panel_One_Close1,
        Panel_Two_Close2
    }
    public enum PanelShowType
    {
        One_Two,
        Two,
    }
    public One MOne;
    public Two MTwo;
    PanelData mPanelData;
    protected override void MAwake()
    {
        base.MAwake();
        // Closing at stage one pops the panel without crediting any reward.
        MOne.CloseBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
            if (mPanelData.ClickAction != null)
            {
                mPanelData.ClickAction(PanelBtnClickType.Panel_One_Close1);
            }
        });
        // Without Version2, a null video key opens the reward at once; otherwise stage two opens
        // only inside the rewarded-ad completion callback.
        MOne.OpenBtn.ButtonAddListener(() =>
        {
            if (!mPanelData.IsVersion2)
            {
                if (mPanelData.OnePanelVideoKey == null)
                {
                    OpenReward();
                    return;
                }
                GameAdControl.Instance.ShowRwAd(mPanelData.OnePanelVideoKey, () =>
                {
                    OpenReward();
                });
                return;
            }
            // ShowThisPanels is already incremented in OnEnter, so the first Version2 show sees 1
            // (odd) and takes the interstitial path, while the second sees 2 (even) and uses the
            // video when its key is set.
            if (IsUserVideoKey && mPanelData.Version2_OnePanelvideokey != null)
            {
                GameAdControl.Instance.ShowRwAd(mPanelData.Version2_OnePanelvideokey, () =>
                {
                    OpenReward();
                });
                return;
            }
            // Here the interstitial is requested and stage two opens immediately without waiting
            // for it.
            GameAdControl.Instance.ShowIntAd(mPanelData.Version2_OnePanelInitkey);
            OpenReward();
        });
        // Every stage-two button ends by invoking this handler's onClick, so the reward is
        // credited only in this one place, before the panel is popped.
        MTwo.CloseBtn.ButtonAddListener(() =>
        {
            Singlton<MainGame>.Instance.UpdateGameRmb(mPanelData.RewardValue);
            UIPanelManager.Instance.PopPanel();
            if (mPanelData.ClickAction != null)
            {
                mPanelData.ClickAction(PanelBtnClickType.Panel_Two_Close2);
            }
        });
        MTwo.ClickBtn.ButtonAddListener(() =>
        {
            MTwo.CloseBtn.onClick.Invoke();
        });
        MTwo.BtnType1.ButtonAddListener(() =>
        {
            GameAdControl.Instance.ShowIntAd(mPanelData.Version2_TwoPanelInitKey);
            // The doubling happens before the close handler runs, so the credited amount is
            // doubled: 0.50 becomes 1.00. The shown text still reads the undoubled value.
            mPanelData.RewardValue *= 2;
            MTwo.CloseBtn.onClick.Invoke();
        });
        MTwo.BtnType2_1.ButtonAddListener(() =>
        {
            GameAdControl.Instance.ShowIntAd(mPanelData.Version2_TwoPanelInitKey);
            MTwo.CloseBtn.onClick.Invoke();
        });
        MTwo.BtnType2_2.ButtonAddListener(() =>
        {
            // Here the reward is doubled and credited only when the rewarded ad reports
            // completion.
            GameAdControl.Instance.ShowRwAd(mPanelData.Version2_TwoPanelVideokey, () =>
            {
                mPanelData.RewardValue *= 2;
                MTwo.CloseBtn.onClick.Invoke();
            });
        });
    }
    public override void OnEnter()
    {
        base.OnEnter();
    }
    public override void OnEnter(object data)
    {
        
        base.OnEnter(data);
        mPanelData = (PanelData)data;
        // Only the non-Version2 video key controls the video icon; Version2 keys are not checked
        // here.
        if (string.IsNullOrEmpty(mPanelData.OnePanelVideoKey))
            MOne.VideoIocn.gameObject.SetActive(false);
        else
            MOne.VideoIocn.gameObject.SetActive(true);
        // A positive gap shows the tip: 3.5 is formatted as "3.50" inside the message, while zero
        // or less hides it.
        if (mPanelData.TargetWithdrawDis > 0)
        { 
            MOne.TipText.transform.ShowCanvasGroup();
            MOne.TipText.text = string.Format("还差{0}元可以提现", mPanelData.TargetWithdrawDis.ToString("F2"));
        }
        else
        { 
            MOne.TipText.transform.HideCanvasGroup();
        }
        MTwo.RewardValueText.text = string.Format("{0}元", mPanelData.RewardValue.ToString("F2"));
        MTwo.RemainValueText.text = string.Format("￥{0}元", mPanelData.AllRmb.ToString("F2"));
        MOne.OneTrans.ShowCanvasGroup();
        MTwo.TwoTrans.HideCanvasGroup();
        // Two skips stage one by opening the reward right away; One_Two waits for the open button.
        switch (mPanelData.PanelShowType)
        {
            case PanelShowType.Two:
                OpenReward();
                break;
            case PanelShowType.One_Two:
                break;
            default:
                break;
        }
        if (mPanelData.IsVersion2)
        {
            // Counted on every Version2 show and persisted, so the ad alternation carries across
            // sessions.
            ShowThisPanels++;
            // The InitKeyTip marker is shown only when the open button will use the interstitial
            // path (odd count).
            if (IsUserVideoKey)
                MOne.InitKeyTip.HideCanvasGroup();
            else
                MOne.InitKeyTip.ShowCanvasGroup();
            return;
        }
        MOne.InitKeyTip.HideCanvasGroup();
    }
    public override void OnExit()
    {
        base.OnExit();
        // The exit interstitial is only shown for data that carries an exit key.
        if (mPanelData.ExitPanelInitkey != null)
            GameAdControl.Instance.ShowIntAd(mPanelData.ExitPanelInitkey);
        GameAdControl.Instance.HideMessageAd();
        if (mPanelData.mDeleAcion != null)
            mPanelData.mDeleAcion();
    }
    /// <summary>
    /// Hides any current message ad before requesting a new one.
    /// </summary>
    void ShowMessageAD()
    {
        GameAdControl.Instance.HideMessageAd();
        GameAdControl.Instance.ShowMessageAd("msg");
    }
    void OpenReward()
    {
        ShowMessageAD();
        MOne.OneTrans.HideCanvasGroup();
        // The centre area's resting Y is captured, snapped 500 units lower with a zero-length
        // tween, then slid back over 0.25 s, giving a rise-in effect. Every button is scaled to
        // zero first so it can pop in later.
        float offsetY = MTwo.CenterArea.GetComponent<RectTransform>().anchoredPosition.y;
        MTwo.CenterArea.GetComponent<RectTransform>().DOAnchorPosY(offsetY - 500, 0);
        MTwo.ClickBtn.transform.DOScale(Vector3.zero, 0);
        MTwo.CloseBtn.transform.DOScale(Vector3.zero, 0);

        MTwo.BtnType1.transform.DOScale(Vector3.zero, 0);
        MTwo.BtnType2_1.transform.DOScale(Vector3.zero, 0);
        MTwo.BtnType2_2.transform.DOScale(Vector3.zero, 0);

        MTwo.TwoTrans.ShowCanvasGroup();
        MTwo.CenterArea.GetComponent<RectTransform>().DOAnchorPosY(offsetY, 0.25f);

        // After the 0.25 s slide, the button that matches the data pops in. AddTo(this) ties the
        // timer subscription to this component's lifetime.
        Observable.Timer(TimeSpan.FromSeconds(0.25)).Subscribe(_ =>
        {
            if (!mPanelData.IsVersion2)
            {
                MTwo.ClickBtn.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                return;
            }
            if(mPanelData.PanelShowType == PanelShowType.Two)
            {
                MTwo.BtnType2_1.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                MTwo.BtnType2_2.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            }
            else
                MTwo.BtnType1.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        }).AddTo(this);
        // The close button appears last, one second after opening.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            MTwo.CloseBtn.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        }).AddTo(this);
    }
    /// <summary>
    /// Sends an analytics count tagged with the current making level for two known stage-one video
    /// keys; any other key, including null, sends nothing.
    /// </summary>
    public void GetRewardPoint()
    {
        switch (mPanelData.OnePanelVideoKey)
        {
            case "level_up_hb_video":
                UmengDisMgr.Instance.CountOnPeoples("level_hb", GameDataMgr.Simple.MakingLevel.ToString());
                break;
            case "box_video":
                UmengDisMgr.Instance.CountOnNumber("box", GameDataMgr.Simple.MakingLevel.ToString());
                break;
        }
    }
    /// <summary>
    /// Show counter stored in PlayerPrefs under mShowThisPanelskey, defaulting to 0 when absent.
    /// </summary>
    int ShowThisPanels
    {
        get
        {
            return PlayerPrefs.GetInt(mShowThisPanelskey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(mShowThisPanelskey, value);
        }
    }
    bool IsUserVideoKey
    {
        get {
            // An even count selects the rewarded-video path, and an odd count selects the
            // interstitial path.
            return ShowThisPanels % 2==0;
        }
    }
    private static string mShowThisPanelskey = "RedPanel_Shows";
}
