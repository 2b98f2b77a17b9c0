/*
 * Computes and animates positions along a horizontal filled Image from its width and fill amount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SliderExtension
{
    public static float UpdateSlider(float sliderValue, Transform trans)
    {
        RectTransform rec = trans.GetComponent<RectTransform>();
        float width = rec.sizeDelta.x;
        // This is the offset measured back from the right edge: width 400 and fill 0.25 give -300.
        return -width + width * sliderValue;
    }
    public static void GetSliderTipAnchioredPosY(RectTransform sliderRect, Transform mTip, float duration, Action endCallback)
    {
        float mWidth = sliderRect.sizeDelta.x;
        float startPos = -mWidth * 0.5f;
        float amount = sliderRect.GetComponent<Image>().fillAmount;
        mTip.SetParent(sliderRect.transform);

        // Tweens X linearly to the fill edge measured from the center, then runs the callback if
        // one was given.
        mTip.GetComponent<RectTransform>().DOAnchorPosX(startPos + amount * mWidth, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (endCallback != null) endCallback();
        });
    }
}
