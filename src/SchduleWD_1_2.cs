/*
 * A popup with close and open buttons that reports which one was pressed through a callback.
 * OpenSchduleWD_1_2 pushes the Windows_1_2 panel onto the UIStackOnRedSchdule stack and then
 * configures it. SetPanelInfo hides the close button, shows it again after the given delay, and
 * shows or hides the video icon.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SchduleWD_1_2 : MonoBehaviour
{
    public enum Type{
        closeBtn,
        Openbtn
    }
    [Tooltip("关闭按钮")]
    public Button CloseBtn;
    [Tooltip("打开按钮")]
    public Button OpenBtn;
    [Tooltip("视频提示Icon")]
    public Transform VideoTip;
    Action<Type> mClickTypeAction;

    public void SetPanelInfo(float CloseBtnDelayShowTime,bool isVideoOpen,Action<Type> clickType){
        mClickTypeAction = clickType;
        CloseBtn.transform.HideCanvasGroup();
        // AddTo ties the timer to this component, so it is disposed if the object is destroyed
        // before the delay ends.
        Observable.Timer(TimeSpan.FromSeconds(CloseBtnDelayShowTime)).Subscribe(_=>{
            CloseBtn.transform.ShowCanvasGroup();
        }).AddTo(this);

        if(isVideoOpen)VideoTip.ShowCanvasGroup();
        else VideoTip.HideCanvasGroup();
    }


    private void Start() {
        // Listeners call whichever callback the latest SetPanelInfo stored; until then the
        // null-conditional invoke makes clicks do nothing.
        CloseBtn.ButtonAddListener(()=>{
            mClickTypeAction?.Invoke(Type.closeBtn);
        });
        OpenBtn.ButtonAddListener(()=>{
            mClickTypeAction?.Invoke(Type.Openbtn);
        });
    }


    public static void OpenSchduleWD_1_2(float CloseBtnDelayShowTime,bool isVideoOpen,Action<Type> clickType){
        var mS = Singlton<UIStackOnRedSchdule>.Instance.PushPanelAndGetThis(UIStackOnRedSchdule.Type.Windows_1_2);
        mS.GetComponent<SchduleWD_1_2>().SetPanelInfo(CloseBtnDelayShowTime,isVideoOpen,clickType);
    }
    
}
