/*
 * Keeps a handle and a tip marker aligned with the fill edge of a filled Image. Update feeds
 * fillAmount into a reactive property, and the subscription made in Start repositions both through
 * UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;


public class MSliderControl : MonoBehaviour
{
    /// <summary>
    /// 滑动点
    /// </summary>
    public Transform Point;
    /// <summary>
    /// 进度条
    /// </summary>
    public Image SliderVaue;
    /// <summary>
    /// 展示点
    /// </summary>
    public Transform Tip;

    private float mOffset_X;
    private RectTransform mPointRec;
    Vector2 mlastPos;
    Vector3 chagneRo = new Vector3(0, 180, 0);

    ReactiveProperty<float> mSliderValueSender = new ReactiveProperty<float>();

    // Use this for initialization
    void Start()
    {
        // Half the fill image's width turns the right-edge-based offset from SliderExtension into
        // a center-based position.
        mOffset_X = SliderVaue.transform.GetComponent<RectTransform>().sizeDelta.x * 0.5f;
        mPointRec = Point.GetComponent<RectTransform>();

        mSliderValueSender.Subscribe((float value) =>
        {
            UpdateUI(value);
        }).AddTo(this);
    }

    private void UpdateUI(float value)
    {
        // The position comes from fillAmount, not value. For example, width 400 and fill 0.25 give
        // x = -300, and adding 200 puts the handle at -100.
        float x = SliderExtension.UpdateSlider(SliderVaue.fillAmount,SliderVaue.transform);
        mPointRec.anchoredPosition = new Vector2(x + mOffset_X, 0);
        RectTransform rect = Tip.GetComponent<RectTransform>();
        // 判断箭头显示 位置
        if (value < 0.15f)
        {
            rect.anchoredPosition = mPointRec.anchoredPosition + new Vector2(40f, -27f);
        }
        else if (value < 0.8f)
        {
            rect.anchoredPosition = mPointRec.anchoredPosition + new Vector2(0f, -27f);
        }
        else
        {
            rect.anchoredPosition = mPointRec.anchoredPosition + new Vector2(-50f, -27f);
        }
    }

    public void Update()
    {
        // ReactiveProperty notifies only on change, so an unchanged fill skips UpdateUI.
        mSliderValueSender.Value = SliderVaue.fillAmount;
    }
}
