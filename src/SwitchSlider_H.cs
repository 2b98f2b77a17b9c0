/*
 * Two-state toggle that slides a handle between two anchored positions when its button is clicked.
 * Awake lets SetDefalutState choose the starting state and places the handle there without
 * animation. It then wires the click to flip the state, animate the handle and call State_ON or
 * State_OFF.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//左右滑动开关
public class SwitchSlider_H : MonoBehaviour
{
    public enum Switch
    {
        ON,
        OFF
    }

    //滑块左右坐标
    public Vector3 LeftPos = new Vector3(-39.9f, 0, 0);
    public Vector3 RightPos = new Vector3(35.52f, 0, 0);
    public float MoveSpeed = 0.2f;
    [Tooltip("默认状态")]
    public Switch DefaultSwitch = Switch.ON;
    //按钮
    public Button ClickBtn;
    //滑块
    public Transform Slider;


    Switch mSwitch;
    private void Awake()
    {
        // This runs before DefaultSwitch is read; the base version forces ON over any Inspector
        // value.
        SetDefalutState();

        mSwitch = DefaultSwitch;
        switch (DefaultSwitch)
        {
            case Switch.ON:
                // Placing the handle at start calls neither State_ON nor State_OFF, and the
                // Vector3's z is dropped.
                Slider.GetComponent<RectTransform>().anchoredPosition = RightPos;
                break;

            case Switch.OFF:
                Slider.GetComponent<RectTransform>().anchoredPosition = LeftPos;
                break;
        }

        ButtonExtension.ButtonAddListener(ClickBtn, () =>
         {
             switch (mSwitch)
             {
                 case Switch.ON:
                     mSwitch = Switch.OFF;
                     SliderAni(true);
                     State_OFF();
                     break;
                 case Switch.OFF:
                     mSwitch = Switch.ON;
                     SliderAni(false);
                     State_ON();
                     break;
             }
         });
    }

    public virtual void SliderAni(bool isLeft)
    {
        // MoveSpeed is the tween duration in seconds, so a larger value slows the slide.
        Slider.GetComponent<RectTransform>().DOAnchorPos(isLeft ? LeftPos : RightPos, MoveSpeed);
    }


    //设置默认状态
    public virtual void SetDefalutState()
    {
        DefaultSwitch = Switch.ON;
    }
    public virtual void State_ON()
    {
        IDebug.LogWarning("打开状态");
    }

    public virtual void State_OFF()
    {
        IDebug.LogWarning("关闭状态");
    }
}
