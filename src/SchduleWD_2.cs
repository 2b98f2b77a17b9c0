/*
 * Shows a progress popup: the increase as a percentage, the bar and text at the start value, and
 * the move from start to target handed to SchduleAniContraol. ShowSchduleWD_2 pushes Windows_2
 * onto the UIStackOnRedSchdule stack and then calls SetPanelInfo. The close button sends
 * ClickType.Close to the callback stored there.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SchduleWD_2 : MonoBehaviour
{
    public enum ClickType{
        Close
    }
    [Tooltip("进度增加值")]
    public Text SchduleAddValue;
    [Tooltip("进度值")]
    public Image SliderValue;
    [Tooltip("进度值文本")]
    public Text SliderText;
    [Tooltip("关闭按钮")]
    public Button CloseBtn;
    [Tooltip("进度动画控制器")]
    public SchduleAniContraol mSchduleAni;

    Action<ClickType> mActive;

    /// <summary>
    /// The close button invokes the stored callback with a null check, so a click before
    /// SetPanelInfo has no effect.
    /// </summary>
    private void Awake() {
        CloseBtn.ButtonAddListener(()=>{
            mActive?.Invoke(ClickType.Close);
        });
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="startValue">起始值</param>
    /// <param name="targetValue">目标值</param>
    /// <param name="clityType">方法回调</param>
    public void SetPanelInfo(float startValue,float targetValue,Action<ClickType> clityType){
        mActive = clityType;
        // Values are fractions: start 0.25 and target 0.4 give "+15.00%".
        SchduleAddValue.text = string.Format("+{0}%",((targetValue-startValue)*100).ToString("0.00"));

        float mAniTime = 0.5f;
        SliderValue.fillAmount = startValue;
        CloseBtn.transform.HideCanvasGroup();
        SliderText.text = string.Format("{0}%",(startValue*100).ToString("0.00"));

        // The animation receives the difference (0.15 in that example), not the target, together
        // with the fixed 0.5 second duration.
        mSchduleAni.SetInfo(startValue,targetValue - startValue,mAniTime);
        CloseBtn.transform.ShowCanvasGroup();
    }

    /// <summary>
    /// 显示窗口
    /// </summary>
    /// <param name="startVlaue">起始值</param>
    /// <param name="targetValue">目标值</param>
    /// <param name="clickType">点击回调</param>
    public static void ShowSchduleWD_2(float startVlaue,float targetValue,Action<ClickType> clickType){
        var tr = Singlton<UIStackOnRedSchdule>.Instance.PushPanelAndGetThis(UIStackOnRedSchdule.Type.Windows_2);
        tr.GetComponent<SchduleWD_2>().SetPanelInfo(startVlaue,targetValue,clickType);
    }


}
