/*
 * Draws one milestone row. It shows the child that matches the given state, animates the progress
 * bar, fills the texts, and swaps the claim button for the claimed icon when the row is closed.
 * The click action is replaced on every SetPanelInfo call and run by a listener wired once in
 * Start.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WithdrawSignItem : MonoBehaviour
{
    [Header("状态")]
    public Transform[] States;
    /// <summary>
    /// States must be ordered like this enum, because SetPanelInfo shows the child whose index
    /// equals the state's value and hides all the others.
    /// </summary>
    public enum State
    {
        Lock,
        Runing,
        Complete,
        Close,
    }
    [Header("描述")]
    public Text DirText;
    [Header("进度值")]
    public Image Slidervalue;
    [Header("进度文本")]
    public Text SliderText;
    [Header("领取按钮")]
    public Button WithdrawBtn;
    [Header("已提现icon")]
    public Transform HadGetIcon;
    [Header("提现金额")]
    public Text WithdrawValue;

    private Action mBtnClickLogic;
    private void Start()
    {
        // The listener is added only once and calls whatever action the latest SetPanelInfo
        // stored; it does nothing when that action is null, as it is for claimed rows.
        WithdrawBtn.ButtonAddListener(delegate
        {
            if(mBtnClickLogic != null)
            {
                mBtnClickLogic();
            }
        });
    }

    public virtual void SetPanelInfo(State mState,string mdir,float msliderValue,string msliderText, float withdrawValue,Action clickLogic)
    {
        for (int i = 0; i < States.Length; i++)
        {
            if (i == (int)mState)
            {
                States[i].ShowCanvasGroup();
            }
            else
            {
                States[i].HideCanvasGroup();
            }
        }
        mBtnClickLogic = clickLogic;
        DirText.text = mdir;
        // Tweens from the current fill to the new value over one second, so a redraw animates
        // instead of jumping.
        Slidervalue.DOFillAmount(msliderValue, 1).SetEase(Ease.Linear);
        SliderText.text = msliderText;
        WithdrawValue.text = withdrawValue + "元";
        //如果提现过了
        if (mState == State.Close)
        {
            // A closed row can no longer be clicked, because the button is hidden and the claimed
            // icon is shown in its place.
            WithdrawBtn.transform.HideCanvasGroup();
            HadGetIcon.transform.ShowCanvasGroup();
        }
        else
        {
            WithdrawBtn.transform.ShowCanvasGroup();
            HadGetIcon.transform.HideCanvasGroup();
        }
    }

    
}
