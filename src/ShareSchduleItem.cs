/*
 * One withdrawal row: a progress bar, a percentage, an amount, an optional caption, and two
 * buttons of which only one is visible. UpdateUI hides the whole row once it is withdrawn.
 * Otherwise a value of exactly 1 shows the Yes button and hides No, and any other value does the
 * reverse. Clicks report No or Yes through the callback set by SetClickTypeCall.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShareSchduleItem : MonoBehaviour
{
    public enum BtnType{
        No,Yes
    }
    [Tooltip("进度")]
    public Image SliderValue;
    [Tooltip("进度文本")]
    public Text SliderText;
    [Tooltip("提现按钮")]
    public Button[] WithdrawBtns;
    [Tooltip("金额")]
    public Text RmbText;
    [Tooltip("进度条下方的描述")]
    public Text SliderDownDir;
    
    Action<BtnType> mBtnClickType;

    const string mFullSlidetText = "100%";
    void Start(){
        // WithdrawBtns needs at least two entries, index 0 for No and index 1 for Yes; the
        // callback is called without a null check, so SetClickTypeCall must run before any click.
        WithdrawBtns[0].ButtonAddListener(()=>{
            mBtnClickType(BtnType.No);
        });
        WithdrawBtns[1].ButtonAddListener(()=>{
            mBtnClickType(BtnType.Yes);
        });
    }

    public void SetClickTypeCall(Action<BtnType> mclickType){
        mBtnClickType = mclickType;
    }

    public void UpdateUI(float mslidervalue,float mrmb,bool isWithdrawed,string sliderDownDir = null){
        if(isWithdrawed){
            this.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(true);
        // This is an exact float comparison: 0.9999 counts as not full and shows the No button.
        if(mslidervalue == 1){
            WithdrawBtns[1].transform.ShowCanvasGroup();
            WithdrawBtns[0].transform.HideCanvasGroup();
        }else{
            WithdrawBtns[0].transform.ShowCanvasGroup();
            WithdrawBtns[1].transform.HideCanvasGroup();
        }

        

        SliderValue.fillAmount = mslidervalue;
        if(mslidervalue == 1){
            SliderText.text = mFullSlidetText;
        }else{
            // For example 0.456 shows "45.60%".
            SliderText.text = string.Format("{0}%",(mslidervalue*100).ToString("0.00"));
        }
        RmbText.text = string.Format("{0}元",mrmb);

        // A null or empty caption leaves the previous caption text as it was.
        if(!string.IsNullOrEmpty(sliderDownDir)){
            SliderDownDir.text = sliderDownDir;
        }
        
       

    }
}
