/*
 * Lazily created singleton that shows one tip line above the UI and hides it after two seconds.
 * The Text object is built on first use under the UI frame canvas, falling back to an object named
 * UICanvas or to any Canvas; if none exists, the tip is only logged. Each call disposes the
 * previous hide timer, so a new tip always stays its full two seconds.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公共提示:在UI最上层显示一行文字,2秒后隐藏
/// </summary>
public class ShowPublicTip
{
    static ShowPublicTip mInstance;
    public static ShowPublicTip Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ShowPublicTip();
            }
            return mInstance;
        }
    }

    const float ShowTime = 2f;
    Text mTipText;
    IDisposable mHide;

    public void Show(string msg)
    {
        Show(null, msg);
    }

    public void Show(string title, string msg)
    {
        // A null or empty title shows msg alone; otherwise the title sits on the line above msg.
        string tip = string.IsNullOrEmpty(title) ? msg : title + "\n" + msg;
        Debug.Log("ShowPublicTip:" + tip);
        if (mTipText == null)
        {
            Transform parent = UIPanelManager.Instance.mUIFrameCanvas;
            if (parent == null)
            {
                var canvas = GameObject.Find("UICanvas");
                parent = canvas != null ? canvas.transform : GameObject.FindObjectOfType<Canvas>()?.transform;
            }
            if (parent == null) return;
            var go = new GameObject("PublicTip");
            go.transform.SetParent(parent, false);
            mTipText = go.AddComponent<Text>();
        }
        mTipText.text = tip;
        mTipText.gameObject.SetActive(true);
        // Moving it to the last sibling draws it above any siblings added since it was created.
        mTipText.transform.SetAsLastSibling();
        if (mHide != null) mHide.Dispose();
        mHide = Observable.Timer(TimeSpan.FromSeconds(ShowTime)).Subscribe(_ =>
        {
            // Unity's null check skips the hide when the text object was destroyed before the
            // timer fired.
            if (mTipText != null) mTipText.gameObject.SetActive(false);
        });
    }
}
