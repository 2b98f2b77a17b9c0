/*
 * Scene preview panel that shows the current level's building picture and name, with close and
 * ornament buttons that slide horizontally. The buttons start offsetDis to the right of their
 * designed positions, slide in on enter and slide back out on exit, each move taking mAniTime
 * seconds. While the panel is active, camera control and automatic camera rotation are switched on
 * in MainGame, and both are switched off again on exit.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ScensePreviewPanel : BasePanel
{
    public Button CloseBtn;
    public Button OrnamentBtn;

    private float offsetDis = 200f;
    private float CloseBtnDefaultX;
    private float OrnamentBtnDefaultX;
    private float mAniTime = 0.3f;
    private RectTransform mCloseRect, mOrnamentRect;

    public Image BuildImg;
    public Text BuildName;

    /// <summary>
    /// The default x positions must be read before the zero-duration tweens push the buttons off to
    /// the right, because EnterAni and ExitAni both use them as the anchor.
    /// </summary>
    protected override void MAwake()
    {
        base.MAwake();
        mCloseRect = CloseBtn.GetComponent<RectTransform>();
        mOrnamentRect = OrnamentBtn.GetComponent<RectTransform>();
        CloseBtnDefaultX = mCloseRect.anchoredPosition.x;
        OrnamentBtnDefaultX = mOrnamentRect.anchoredPosition.x;
        mCloseRect.DOAnchorPosX(CloseBtnDefaultX + offsetDis, 0f);
        mOrnamentRect.DOAnchorPosX(OrnamentBtnDefaultX + offsetDis, 0f);
    }

    public void Start()
    {
        CloseBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        OrnamentBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PushPanel(PanelType.OrnamentPanel);
        });
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Singlton<MainGame>.Instance.IsCanControlCamera = true;
        EnterAni();
        RefresUI();
        Singlton<MainGame>.Instance.MainCameraIsAutoRotation.Value = true;
    }

    public void RefresUI()
    {
        // Levels below 10 get a leading zero: level 7 loads UIMap/fblt_vfta_07, and level 12 loads
        // UIMap/fblt_vfta_12.
        BuildImg.sprite = Resources.Load<Sprite>("UIMap/fblt_vfta_" + (Singlton<MainGame>.Instance.ShowingLevel > 9 ? Singlton<MainGame>.Instance.ShowingLevel.ToString() : ("0" + Singlton<MainGame>.Instance.ShowingLevel)));
        // Resizes the image to the loaded sprite's own pixel size.
        BuildImg.SetNativeSize();
        BuildName.text = Singlton<GetDataMgr>.Instance.BuildName(Singlton<MainGame>.Instance.ShowingLevel);
    }

    public override void OnExit()
    {
        base.OnExit();
        Singlton<MainGame>.Instance.IsCanControlCamera = false;
        Singlton<MainGame>.Instance.MainCameraIsAutoRotation.Value = false;
        ExitAni();
    }
    private void EnterAni()
    {
        mCloseRect.DOAnchorPosX(CloseBtnDefaultX, mAniTime);
        mOrnamentRect.DOAnchorPosX(OrnamentBtnDefaultX, mAniTime);
    }
    private void ExitAni()
    {
        mCloseRect.DOAnchorPosX(CloseBtnDefaultX + offsetDis, mAniTime);
        mOrnamentRect.DOAnchorPosX(OrnamentBtnDefaultX + offsetDis, mAniTime);
    }
}
