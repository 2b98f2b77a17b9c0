/*
 * Shows a preview of the current build level and marks that level as previewed. The share item is
 * shown only for reward levels, and closing the panel sets the worker back to Working.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

public class BuildPreviewPanel : BasePanel
{
    public Button CloseBtn;

    public Button OKBtn;

    public Transform RedItem;

    public Transform ShareItem;

    public Transform TroyphItem;

    public Image BuildIcon;

    public override void OnEnter()
    {
        base.OnEnter();
        int ma = GameDataMgr.Simple.MakingLevel;

        // Levels below 10 are zero-padded: level 7 loads "..._07" and level 12 loads "..._12".
        UIExtension.SetImage(BuildIcon, Resources.Load<Sprite>("UIMap/V2_26/vfta_ytaaltu_" + (ma< 10?("0"+ma) : ma.ToString()) ));
        // The level is marked as shown as soon as the panel opens, not when it is closed.
        Singlton<BuildPreviewDataMgr>.Instance.SetShowInfo(ma);
        if(Singlton<BuildPreviewDataMgr>.Instance.IsShowBuildReward(ma))
        {
           ShareItem.gameObject.SetActive(true);
        }else
        {
            ShareItem.gameObject.SetActive(false);
        }

    }
    public void Start()
    {
        CloseBtn.ButtonAddListener(() => {  UIPanelManager.Instance.PopPanel(); });
        OKBtn.ButtonAddListener(() => { UIPanelManager.Instance.PopPanel(); });
    }

    public override void OnExit()
    {
        base.OnExit();
        // Runs on every exit, whichever button closed the panel.
        Singlton<WorkerCreatControl>.Instance.MyWorkerState.Value = WorkerCreatControl.WorkerState.Working;
    }
}
