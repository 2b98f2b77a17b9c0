/*
 * Triggers the main panel's TemporaryUIBtn either for free, spending one saved free use, or after
 * a rewarded ad. Leaving without a granted ad reward plays an interstitial on exit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TemporaryPanel : BasePanel
{
    public Button adBtn;
    public Button freeBtn;

    TemporaryUIBtn temporary;
    public Button closeBtn;
    bool isClickAdBtn;

    void Start()
    {
        // Found through the parent of the main panel's TemproraryBtn, so the main panel must
        // already exist when this Start runs.
        temporary = UIPanelManager.Instance.GetBasePanel(PanelType.MainPanel).GetComponent<MainPanel>().TemproraryBtn.transform.parent.GetComponent<TemporaryUIBtn>();
        adBtn.ButtonAddListener(() => {

            GameAdControl.Instance.ShowRwAd("zm_rssx_video", () =>
            {
                // Set before popping so this visit counts as having watched the ad.
                isClickAdBtn = true;
                temporary.ADTemprorary();
                UIPanelManager.Instance.PopPanel();
            });
        });
        freeBtn.ButtonAddListener(() => {
            GameDataMgr.Simple.Data.TemproraryFreeTimes--;
            temporary.SuccessTemporary();
            UIPanelManager.Instance.PopPanel();
            GameDataMgr.Simple.SaveData();
        });
        closeBtn.onClick.AddListener(()=> { UIPanelManager.Instance.PopPanel();});
    }
    public override void OnEnter()
    {
        // Reset on every enter, so the exit interstitial is skipped only for the visit in which
        // the ad reward was granted.
        isClickAdBtn = false;
        base.OnEnter();
        // Zero or fewer saved free uses shows the ad button; otherwise the free button is shown.
        if (GameDataMgr.Simple.Data.TemproraryFreeTimes <= 0)
        {
            adBtn.transform.ShowCanvasGroup();
            freeBtn.transform.HideCanvasGroup();
        }
        else
        {
            adBtn.transform.HideCanvasGroup();
            freeBtn.transform.ShowCanvasGroup();
        }
    }
    public override void OnExit()
    {
        base.OnExit();
        if (!isClickAdBtn)
        {
            GameAdControl.Instance.ShowIntAd("zm_rssx_half_int");
        }
    }
}
