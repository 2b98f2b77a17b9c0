/*
 * Transform and UI helpers: showing and hiding through a CanvasGroup, fetching common components,
 * setting a sprite and writing a unit-formatted number into a Text. Hiding zeroes alpha and turns
 * off interaction and raycast blocking but leaves the GameObject active, so its scripts and
 * subscriptions keep running.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI扩展:通过CanvasGroup显示/隐藏,取组件,设置图片和数值文本
/// </summary>
public static class UIExtension
{
    /// <summary>
    /// Adds a CanvasGroup on first use, so showing or hiding never fails for lack of one.
    /// </summary>
    static CanvasGroup GetCanvasGroup(Transform mtrans)
    {
        var group = mtrans.GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = mtrans.gameObject.AddComponent<CanvasGroup>();
        }
        return group;
    }

    public static void HideCanvasGroup(this Transform mtrans)
    {
        var group = GetCanvasGroup(mtrans);
        group.alpha = 0;
        group.interactable = false;
        group.blocksRaycasts = false;
    }

    public static void ShowCanvasGroup(this Transform mtrans)
    {
        var group = GetCanvasGroup(mtrans);
        group.alpha = 1;
        group.interactable = true;
        group.blocksRaycasts = true;
    }

    /// <summary>
    /// 没有CanvasGroup时视为显示
    /// </summary>
    public static bool IsShowCanvasGroup(this Transform mtrans)
    {
        var group = mtrans.GetComponent<CanvasGroup>();
        // Only alpha is read: a group at alpha 0.5 counts as shown, whatever its interactable
        // flag.
        return group == null || group.alpha > 0;
    }

    public static Text GetText(this Transform mtrans)
    {
        return mtrans.GetComponent<Text>();
    }

    public static Image GetImage(this Transform mtrans)
    {
        return mtrans.GetComponent<Image>();
    }

    public static Button GetButton(this Transform mtrans)
    {
        return mtrans.GetComponent<Button>();
    }

    public static void SetImage(this Image mImage, Sprite sprite)
    {
        mImage.sprite = sprite;
    }

    /// <summary>
    /// 数值转单位后显示,mDecimal为0时不保留固定小数,例如SetText(10000, 0, "+")
    /// </summary>
    public static void SetText(this Text mText, double value, int mDecimal = 2, string head = "")
    {
        // Formatting is left to MUnit.ToUnit with the requested decimals, and head is prefixed
        // unchanged.
        mText.text = head + MUnit.ToUnit(value, mDecimal);
    }
}
