/*
 * Drives a panel's CanvasGroup from the panel lifecycle callbacks: entering refreshes the UI and
 * counts a show event, pausing and resuming only toggle visibility, a normal exit may count a
 * close event and then calls ShowIntAd, and a quick exit only hides.
 */
using DG.Tweening;
using UnityEngine;
public class CunqianguanPanel : BasePanel
{
    //打钱界面  
    public UI_CunqianguanPanel mPanel;
    private CanvasGroup mCanvasGroup;
    public GameObject Effect;
    public static bool IsShowTip = false;
    /// <summary>
    /// On show, input is enabled at once while alpha fades in over 0.2 s; on hide, input is cut
    /// before the fade-out starts, so the fading panel takes no clicks.
    /// </summary>
    void IsShow(bool mIsShow)
    {
        if (mIsShow)
        {
            Effect.SetActive(true);
            transform.SetAsLastSibling();
            mCanvasGroup.DOFade(1, 0.2f);
            mCanvasGroup.interactable = true;
            mCanvasGroup.blocksRaycasts = true;
            if (Main.localScale != Vector3.one)
            {
                Main.localScale = Vector3.one;
            }
        }
        else
        {
            Effect.SetActive(false);
            mCanvasGroup.interactable = false;
            mCanvasGroup.blocksRaycasts = false;
            mCanvasGroup.DOFade(0, 0.2f);
        }

    }
    protected override void MAwake()
    {
        mCanvasGroup = transform.GetComponent<CanvasGroup>();
    }
        
    public override void OnEnter()
    {
        IsShow(true);
        mPanel.RefreshUI();
        UmengDisMgr.Instance.CountOnNumber("cqg_show", null);
        IsShowTip = false;
    }
    public override void OnPause()
    {
        IsShow(false);
    }
    public override void OnSume()
    {
        IsShow(true);
    }
    public override void OnExit()
    {
        IsShow(false);
        // IsShowTip is cleared on every entry, so cqg_close is counted only if it is set true
        // during this visit.
        if(IsShowTip) 
            UmengDisMgr.Instance.CountOnNumber("cqg_close", null);
        GameAdControl.Instance.ShowIntAd("cqg_close_half", false);
    }

    public override void OnQuickExit()
    {
        IsShow(false);
    }


}
