/*
 * Displays one red-packet progress row. UpdateUI hides the row once it has been withdrawn.
 * Otherwise it sets the lock mask and lock text, picks which of the two withdraw buttons is
 * visible, and fills the bar, percentage and amount. All three buttons report their type through a
 * single callback, which the owning panel installs with SetClickTypeCall.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RedSchduleItem : MonoBehaviour
{
    [Tooltip("锁定状态文字")]
    public Text LockStateText;
    [Tooltip("进度")]
    public Image SliderValue;
    [Tooltip("进度文本")]

    public Text SliderText;
    /// <summary>
    /// 提现按钮[0]是提现按钮(黄) [1]是不能提现按钮(灰)
    /// </summary>
    [Tooltip("提现按钮")]
    public Button[] WithdrawBtns;
    [Tooltip("蒙版按钮")]
    public Button Maskbtn;
    [Tooltip("金额")]
    public Text RmbText;
    [Tooltip("进度条下方的描述")]
    public Text SliderDownDir;
    /// <summary>
    /// 当某个按钮按下时响应的方法
    /// </summary>
    private Action<BtnType> mBtnClickType;

    #region 锁定
    private const string mLockText1 = "未解锁";
    public const string mLockText2 = "已解锁";
    #endregion
    #region 四个角赋值文本
    private const string mFullSlidetText = "100%";

    #endregion

    /// <summary>
    /// Each listener reads mBtnClickType at click time, so the callback may be installed before or
    /// after Start. Button 0 reports No and button 1 reports Yes.
    /// </summary>
    void Start()
    {
        WithdrawBtns[0].ButtonAddListener(() => { mBtnClickType(BtnType.No); });
        WithdrawBtns[1].ButtonAddListener(() => { mBtnClickType(BtnType.Yes); });
        Maskbtn.ButtonAddListener(() => { mBtnClickType(BtnType.Mask); });
    }

    public void SetClickTypeCall(Action<BtnType> mclickType)
    {
        mBtnClickType = mclickType;
    }

        /// <summary>
        /// A withdrawn row is deactivated and the method returns early, so none of the later fields
        /// are touched for it. mslidervalue is a 0–1 fraction, and the exact comparisons with 1
        /// rely on the caller passing 1 itself for a full row.
        /// </summary>
        public void UpdateUI(bool isLock, float mslidervalue, float mrmb, string title, bool isWithdrawed,string sliderDownDir = null)
    {
        if(isWithdrawed == true)
        {
            gameObject.SetActive(false);
            return;
        }else
        {
            gameObject.SetActive(true);
        }
        if (isLock)
        {
            Maskbtn.transform.ShowCanvasGroup();
            LockStateText.text = mLockText1;
        }
        else
        {
            Maskbtn.transform.HideCanvasGroup();
            // A null title falls back to the unlocked text, while an empty string is shown as it
            // is.
            if(title == null)
            {
                LockStateText.text = mLockText2;
            }else
            {
                LockStateText.text = title;
            }
        }        
        if (isWithdrawed)
        {
            //不隐藏CanvasGroup则无法调用onclick事件
            WithdrawBtns[0].transform.ShowCanvasGroup();
            WithdrawBtns[1].transform.HideCanvasGroup();
        }
        else if(mslidervalue == 1)
        {
            //满
            WithdrawBtns[1].transform.ShowCanvasGroup();
            WithdrawBtns[0].transform.HideCanvasGroup();
        }else
        {
            WithdrawBtns[0].transform.ShowCanvasGroup();
            WithdrawBtns[1].transform.HideCanvasGroup();
        }
        SliderValue.fillAmount = mslidervalue;
        if (mslidervalue == 1)
        {
            //达到100%
            SliderText.text = mFullSlidetText;
        }
        else
        {
            // The fraction is scaled to a percentage with two decimals, e.g. 0.4567 becomes
            // "45.67%".
            SliderText.text = string.Format("{0}%", (mslidervalue * 100).ToString("0.00"));
        }
        RmbText.text = string.Format("{0}元", mrmb);
        // A null or empty description leaves the text from the prefab or an earlier call in place.
        if(!string.IsNullOrEmpty(sliderDownDir))
        {
            SliderDownDir.text = sliderDownDir;
        }
    }

    public enum BtnType
    {
        No = 0, //不可提现逻辑
        Yes = 1, //提现逻辑
        Mask = 2, //解锁条件不达标响应
    }
}
