/*
 * Slides a side frame between a hidden and a shown anchored position from a toggle button and
 * swaps the open and close icons to match. Once a second it checks whether any child tip is
 * visible to show a shared tip, and it keeps the open icon swaying in an endless loop.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LeftFrameControl : MonoBehaviour
{
    public RectTransform Frame;
    public Button OpenBtn;
    public Transform OpenIcon,CloseIcon;
    /// <summary>
    /// Index 0 is the hidden position and index 1 the shown one, so at least two entries are
    /// needed.
    /// </summary>
    public Vector3[] Hide_Show_Pos;
    public Vector3 FitScreenOffset = new Vector3(0, -45, 0);
    public Transform[] ChiTip;
    public Transform Tip;
    public float MoveTime = 0.35f;
    private bool mFrameState;
    private bool isPlayingAni;
    // Use this for initialization
    void Start()
    {
        FrameControl(false);
        OpenBtn.ButtonAddListener(() => { FrameControl(!mFrameState); });
        Tip.HideCanvasGroup();
        var isShowTip=false;
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            isShowTip = false;
            foreach (Transform tran in ChiTip)
            {
                if (tran.IsShowCanvasGroup()) { isShowTip = true; break; }
            }
            if (isShowTip) Tip.ShowCanvasGroup();
            else Tip.HideCanvasGroup();
        }).AddTo(this);
        ActiveOpenIconAni();
    }
    void FrameControl(bool isShow)
    {
        // Toggles are dropped while a slide runs, and isPlayingAni is cleared only in the tween's
        // OnComplete, so a click within MoveTime after Start is ignored too.
        if(isPlayingAni) return;
        mFrameState = isShow;
        var mScreenOffset =Vector3.zero;
        // On tall screens the offset is added to either target: 2400 by 1080 gives about 2.22,
        // which is above 2.
        if (TryParseExtension.IntToFloat(Screen.height) / Screen.width > 2f) mScreenOffset = FitScreenOffset;
        isPlayingAni = true;
        if (isShow)
        {
            OpenIcon.HideCanvasGroup();
            CloseIcon.ShowCanvasGroup();
            Frame.DOAnchorPos(Hide_Show_Pos[1]+ mScreenOffset, MoveTime).SetEase(Ease.OutSine).OnComplete(()=>isPlayingAni=false);
        }
        else
        {
            OpenIcon.ShowCanvasGroup();
            CloseIcon.HideCanvasGroup();
            Frame.DOAnchorPos(Hide_Show_Pos[0]+ mScreenOffset, MoveTime).SetEase(Ease.OutSine).OnComplete(() => isPlayingAni = false);
        }
    }

    void ActiveOpenIconAni()//打开按钮的摆动动画
    {
        RectTransform img = OpenIcon.GetComponent<RectTransform>();
        float x = img.anchoredPosition.x;
        Sequence s = DOTween.Sequence();
        s.Append(img.DOAnchorPosX(4.5f, 0.75f));
        s.Append(img.DOAnchorPosX( x,0.4f));
        // A loop count of -1 repeats the sway to 4.5 and back forever.
        s.SetLoops(-1);
    }
}
