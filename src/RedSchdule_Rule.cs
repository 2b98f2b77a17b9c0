/*
 * Shows a list of rule lines and reports which of its two buttons closed it. EnterPanelUpdate
 * stores the close callback and lays the lines into Content's children. Start wires both buttons
 * so that each invokes that callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// 规则面板
/// </summary>
public class RedSchdule_Rule : MonoBehaviour
{
    /// <summary>
    /// Panel关闭按钮
    /// </summary>
    [Tooltip("关闭按钮")]
    public Button CloseBtn;
    /// <summary>
    /// 我知道了
    /// </summary>
    [Tooltip("我知道了")]
    public Button KnowBtn;
    /// <summary>
    /// 文本显示
    /// </summary>
    [Tooltip("文本Content")]
    public Transform Content;
    /// <summary>
    /// 关闭的响应事件
    /// </summary>
    private Action<BtnClickType> CloseActive;

    void Start()
    {
        //是否需要显示我知道了按钮
        if(RedSchduleVirtual.IsShowKnowBtn)
        {
            KnowBtn.transform.ShowCanvasGroup();
        }else
        {
            KnowBtn.transform.HideCanvasGroup();
        }
        CloseBtn.ButtonAddListener(()=> {
            // Clearing the callback after one call makes further clicks do nothing until
            // EnterPanelUpdate installs a new one.
            if (CloseActive != null)
            {
                CloseActive(BtnClickType.Close);
                CloseActive = null;
            }
        });
        KnowBtn.ButtonAddListener(()=> {
            if (CloseActive != null)
            {
                CloseActive(BtnClickType.Know);
                CloseActive = null;
            }
        });
    }

    public void EnterPanelUpdate(List<string> mlist,Action<BtnClickType> closeClick)
    {
        CloseActive = closeClick;
        int mcount = Content.childCount;
        // All children are hidden first, so rows left over from a longer earlier list stay hidden.
        for (int i = 0; i < mcount; i++)
        {
            Content.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < mlist.Count; i++)
        {
            if (i < mcount)
            {
                Content.GetChild(i).gameObject.SetActive(true);
                Content.GetChild(i).GetComponent<Text>().text = mlist[i];
            }
            else
            {
                // Extra lines are made by cloning child 0, so Content needs at least one child.
                // For example, 3 children and 5 lines reuse the 3 and add 2 clones, and those
                // clones are reused on later calls.
                Instantiate(Content.GetChild(0), Content, false).GetComponent<Text>().text = mlist[i];
            }
        }
    }

    public enum BtnClickType
    {
        Close = 0,
        Know = 1,
    }
}
