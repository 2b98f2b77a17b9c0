/*
 * Level-complete panel managed by UIPanelManager through the OnEnter, OnPause, OnSume and OnExit
 * overrides. On entry it creates a fireworks effect if there is none, turns on camera
 * auto-rotation, fills in the building image and name, shows a banner ad and slides its top bar
 * and next button into view. Pause and resume hide and show the panel, banner and effect. Exit
 * reverses all of this and returns the effect to its pool. The next button pops the panel and
 * enters the clean scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using DG.Tweening.Core;

public class WinPanel : BasePanel
{
    public Button nextLevelBtn;
    Tween tween;

    /// <summary>
    /// The effect handle and its instance are held together so OnExit can recycle the instance to
    /// the source it came from.
    /// </summary>
    Transform meffect;
    MEffectInfo effectinfo;

    public Image BuildImg;
    public Text BuildName;
    public Transform Tip;

    public Transform TopTrans;

    void Start()
    {
        nextLevelBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
            Singlton<MainGame>.Instance.EnterCleanScense();
        });
    }
    protected override void MAwake()
    {
        base.MAwake();
    }
    public override void OnEnter()
    {
        // The null check stops a second firework from being created if OnEnter runs again before
        // OnExit.
        if (effectinfo == null)
        {
            effectinfo = EffectMgr.GetEffect("effect_shengliyanhua");
            meffect = effectinfo.GetEffect();
            meffect.SetParent(transform);
            // Places the effect 336 units above the panel origin and scales it 50 times.
            meffect.localPosition = Vector3.zero + new Vector3(0, 336, 0);
            meffect.localScale = Vector3.one * 50;
        }
        ActiveRoatCamera();

        RefresUI();
        AudioController.Play("LevelComplete");
        GameAdControl.Instance.ShowBanner("banner");
        Singlton<AirBubbleControl>.Instance.RecycleAllAirbubble();
        // Moving the panel to last sibling makes it draw above the other panels under the same
        // parent.
        transform.SetAsLastSibling();
        ShowPanel();
        Main.localScale = Vector3.one;

        EnterAni();

        // Checks the trophy tip for one level below MakingLevel and shows or hides the tip through
        // its canvas group.
        int mlevel = GameDataMgr.Simple.MakingLevel - 1;
        if (Singlton<GameShareRedDataMgr>.Instance.ShareRedData.IsShowTrophy(mlevel))
        {
            Tip.ShowCanvasGroup();
        }
        else
        {
            Tip.HideCanvasGroup();
        }
    }

    public void RefresUI()
    {
        // Uses the same zero-padded sprite naming as the map slots, keyed by the level currently
        // showing.
        BuildImg.sprite = Resources.Load<Sprite>("UIMap/fblt_vfta_" + (Singlton<MainGame>.Instance.ShowingLevel > 9 ? Singlton<MainGame>.Instance.ShowingLevel.ToString() : "0" + Singlton<MainGame>.Instance.ShowingLevel));
        BuildImg.SetNativeSize();
        BuildName.text = Singlton<GetDataMgr>.Instance.BuildName(Singlton<MainGame>.Instance.ShowingLevel);
    }

    public override void OnSume()
    {
        transform.SetAsLastSibling();
        ShowPanel();
        Main.localScale = Vector3.one;
        GameAdControl.Instance.ShowBanner("banner");
        if (meffect != null)
        {
            meffect.gameObject.SetActive(true);
        }
    }
    public override void OnPause()
    {
        HidePanel();
        GameAdControl.Instance.HideBanner();

        // The effect is only hidden: OnSume shows it again and OnExit recycles it.
        if (meffect != null)
        {
            meffect.gameObject.SetActive(false);
        }
    }
    public void ActiveRoatCamera()
    {
        Singlton<MainGame>.Instance.MainCameraIsAutoRotation.Value = true;
    }
    /// <summary>
    /// After the effect is recycled, both fields are set to null, so the next OnEnter fetches a new
    /// effect.
    /// </summary>
    public override void OnExit()
    {
        Main.localScale = Vector3.zero;
        HidePanel();
        if (tween != null)
        {
            tween.Kill();
        }
        Singlton<MainGame>.Instance.MainCameraIsAutoRotation.Value = false;

        if (effectinfo != null && meffect != null)
        {
            IDebug.Log("回收胜利烟花特效");
            effectinfo.RecycleEffect(meffect);
            effectinfo = null;
            meffect = null;
        }

        GameAdControl.Instance.HideBanner();
        OnExitAni();
    }

    /// <summary>
    /// The top bar slides to y 0 in 0.3 s. After a 2 s delay the next button slides to y 191, so it
    /// cannot be pressed at once.
    /// </summary>
    void EnterAni()
    {
        TopTrans.GetComponent<RectTransform>().DOAnchorPosY(0, 0.3f);

        Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(_ =>
        {
            nextLevelBtn.transform.GetComponent<RectTransform>().DOAnchorPosY(191, 0.3f);
        });
    }

    /// <summary>
    /// Moves the top bar and next button back to their hidden positions, y 160 and y -60.
    /// </summary>
    void OnExitAni()
    {
        TopTrans.GetComponent<RectTransform>().DOAnchorPosY(160, 0.3f);
        nextLevelBtn.transform.GetComponent<RectTransform>().DOAnchorPosY(-60, 0.3f);
    }
}
