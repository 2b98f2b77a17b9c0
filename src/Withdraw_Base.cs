/*
 * Button scheme built on Withdraw_mgr. WithdrawBtnBase wires its button in Awake, registers with
 * the manager, and reacts to the ChangeBtn and CheckState streams; WithdrawBtn supplies the
 * visuals. A click sets both ChangeBtn and ChangeVlaue. Each button then shows its selected or
 * unselected frame, and the selected one updates the manager's IsCompleteWithdrawCondition. A
 * button counts as paid when its WithdrawValue is in the history from WechatInfo; a paid button is
 * made non-interactable and keeps the paid frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class WithdrawBtn : WithdrawBtnBase
{
    public override void SetBtnClick()
    {
       // ChangeBtn is set before ChangeVlaue, so ChangeBtn subscribers run while the amount still
       // holds its old value.
       Withdraw_mgr.Instance.ChangeBtn.Value = this;
       Withdraw_mgr.Instance.ChangeVlaue.Value = WithdrawValue;
    }
    public override void SetBtnInfo()
    {
        ShowText.text=string.Format("{0}元",WithdrawValue);
        UIExtension.HideCanvasGroup(MBGFrameInfo.ChangeIcon);
        // CheckIsHadWithdraw can already apply the paid look; NoChangeState then sets the
        // background from its result.
        CheckIsHadWithdraw();
        NoChangeState();
        
    }
    /// <summary>
    /// Sprite slots used: BGFrameSprites 0 is unselected, 1 is selected and unpaid, 2 is paid;
    /// NewIconSprites 0 is unpaid and 1 is paid. The arrays need at least those lengths.
    /// </summary>
    public override void ChangeState()
    {
        if(mIsHadWithdraw==false)
        {
            UIExtension.ShowCanvasGroup(MBGFrameInfo.ChangeIcon);
            UIExtension.SetImage(MBGFrameInfo.BGFrame, MBGFrameInfo.BGFrameSprites[1]);
            UIExtension.SetImage(MBGFrameInfo.NewIcon, MBGFrameInfo.NewIconSprites[0]);
        }
        else
        {
            UIExtension.HideCanvasGroup(MBGFrameInfo.ChangeIcon);
            UIExtension.SetImage(MBGFrameInfo.BGFrame, MBGFrameInfo.BGFrameSprites[2]);
            UIExtension.SetImage(MBGFrameInfo.NewIcon, MBGFrameInfo.NewIconSprites[1]);
        }
    }
    public override void NoChangeState()
    {
        UIExtension.HideCanvasGroup(MBGFrameInfo.ChangeIcon);
        if(mIsHadWithdraw==true)
        {
            UIExtension.SetImage(MBGFrameInfo.BGFrame, MBGFrameInfo.BGFrameSprites[2]);
        }
        else
        {
            UIExtension.SetImage(MBGFrameInfo.BGFrame, MBGFrameInfo.BGFrameSprites[0]);
        }
    }
    public override void CheckIsHadWithdraw()
    {
        IDebug.Log("weixin:检查自身是否已提现");
        List<float> mWithdrawData = WechatInfo.GetWithdrawHisotryInfo();
        // Uses exact float equality against the recorded amounts.
        mIsHadWithdraw=mWithdrawData.Contains(WithdrawValue);
        if(mIsHadWithdraw==true)
        {
            ClickBtn.interactable = false;
            ChangeState();
        }
    }
    public override void IsShowConditionArea(bool isshow)
    {
        if(isshow)
        {
            UIExtension.ShowCanvasGroup(ConditionArea);
        }
        else
        {
            UIExtension.HideCanvasGroup(ConditionArea);
        }
    }
    public override void ConditionIsComplete()
    {
        // The result is stored on the manager, where Withdraw_Get reads it right after calling
        // this.
        bool mIsCompleteWithdrawCondition = Withdraw_mgr.Instance.ConditionIsComplete(this);
        Withdraw_mgr.Instance.IsCompleteWithdrawCondition = mIsCompleteWithdrawCondition;
    }
}
public class WithdrawBtnBase : MonoBehaviour
{

    [Header("提现金额")]
    public float WithdrawValue;

    [Header("选择按钮")]
    public Button ClickBtn;

    [Header("显示文本")]
    public Text ShowText;

    [Header("条件组件")]
    public Transform ConditionArea;

    [Header("条件组件是否常驻")]
    public bool ConditionShowing = false;
    [Serializable]
    public class BGFrameInfo
    {
        [Header("背景框")]
        public Image BGFrame;
        [Header("背景框图集")]
        public Sprite[] BGFrameSprites;

        [Header("是否为新人专享")]
        public bool IsNewItem = false;
        [Header("新人专享")]
        public Image NewIcon;
        [Header("新人专享图集")]
        public Sprite[] NewIconSprites;

        [Header("选中图标")]
        public Transform ChangeIcon;
    }
    [Header("选中框信息")]
    public BGFrameInfo MBGFrameInfo;

    [Header("是否激活上一档没有提现,该选项不能提现")]
    public bool IsBanClickByOrder = true;

    protected bool mIsHadWithdraw { get; set; }

    void Awake()
    {
        if (IsBanClickByOrder)
        {
            Withdraw_mgr.Instance.AddClickBan(this);
        }

        if (MBGFrameInfo.NewIcon != null)
        {
            if (MBGFrameInfo.IsNewItem)
            {
                MBGFrameInfo.NewIcon.transform.ShowCanvasGroup();
            }
            else
            {
                MBGFrameInfo.NewIcon.transform.HideCanvasGroup();
            }
        }

        // SetBtnInfo runs before the subscriptions below, so the first look comes from it.
        ClickBtn.ButtonAddListener(SetBtnClick);
        SetBtnInfo();

        // Subscribing emits the current value at once. With nothing selected, every button runs
        // the unselected branch during Awake.
        Withdraw_mgr.Instance.ChangeBtn.Subscribe((value) => {
            if (value == this)
            {
                // The condition area opens only when three things hold: red coins exceed the
                // amount times GameRedCoinsToRmbRotaio, the manager allows this amount, and the
                // area is not set to stay shown.
                if (GameDataSender.MGameRedCoin.Value > value.WithdrawValue * GameDataSender.GameRedCoinsToRmbRotaio 
                    && Withdraw_mgr.Instance.IsWithdrawValue(WithdrawValue)
                    && !ConditionShowing)
                {
                    IsShowConditionArea(true);
                }
                ConditionIsComplete();

                // Only unpaid buttons recheck and restyle; a paid button keeps its paid frame.
                if (!mIsHadWithdraw)
                {
                    CheckIsHadWithdraw();
                    ChangeState();
                }
            }
            else
            {
                if (!ConditionShowing)
                {
                    IsShowConditionArea(false);
                }
                if (!mIsHadWithdraw)
                {
                    CheckIsHadWithdraw();
                    NoChangeState();
                }
            }
        }).AddTo(this);

        // Runs once on subscribe. After that, each increment of CheckState makes every button
        // recheck the history and return to its unselected look.
        Withdraw_mgr.Instance.CheckState.Subscribe((_) => {
            CheckIsHadWithdraw();
            NoChangeState();
        }).AddTo(this);

        // Buttons without a condition area are not registered for condition checks.
        if (ConditionArea != null)
        {
            Withdraw_mgr.Instance.AddBtnConditionInfo(this, ConditionArea.GetComponent<Withdraw_Condition_base>());
        }

        InitConditionAreaShowState();
    }

    /// <summary>
    /// 点基提现按钮后基础逻辑
    /// </summary>
    public virtual void SetBtnClick()
    { }

    public virtual void SetBtnInfo()
    { }
    public virtual void ChangeState()
    { }
    public virtual void NoChangeState()
    { }

    public virtual void CheckIsHadWithdraw()
    { }

    void InitConditionAreaShowState()
    {
        // ConditionArea must be assigned whenever ConditionShowing is true.
        if (ConditionShowing)
        {
            ConditionArea.ShowCanvasGroup();
        }
    }
    public virtual void IsShowConditionArea(bool isshow)
    {}

    public virtual void ConditionIsComplete()
    { }
}
