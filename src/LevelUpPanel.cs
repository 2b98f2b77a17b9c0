/*
 * Shows a coin reward from GetDataMgr, either for a level-up or for a shortage of coins. The
 * caller sets the static IsClickInconBtn before pushing the panel, and OnExit resets it. The get
 * button grants the coins directly, or after a rewarded ad once the free shortage claims are used
 * up. Closing shows an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 升级面板:等级条升级和金币不足时领取金币,金币不足时首次免费,之后看视频
/// </summary>
public class LevelUpPanel : BasePanel
{
    //是否从金币不足的升级按钮打开
    public static bool IsClickInconBtn;
    public Text titleText;
    public Text coinText;
    public Button getBtn;
    public Button closeBtn;
    private int mCoin;

    private void Start()
    {
        getBtn.ButtonAddListener(() =>
        {
            // The level-up path is always free. On the shortage path, if the maximum were 2, the
            // first two claims would be free and the third would need a video.
            if (!IsClickInconBtn || GameDataMgr.Simple.Data.AddCoinFreeRemain < GameDataMgr.Simple.Data.AddCoinFreeMax)
            {
                // This counter goes up by one each time a free shortage claim is used.
                if (IsClickInconBtn) GameDataMgr.Simple.Data.AddCoinFreeRemain++;
                GetCoin();
                return;
            }
            GameAdControl.Instance.ShowRwAd("level_up_video", GetCoin);
        });
        closeBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
            GameAdControl.Instance.ShowIntAd("level_up_half_int");
        });
    }

    void GetCoin()
    {
        Singlton<MainGame>.Instance.AddGameCoin(mCoin);
        GameDataMgr.Simple.SaveData();
        UIPanelManager.Instance.PopPanel();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // The amount is fixed on entry, so an ad callback grants the value computed when the panel
        // opened.
        mCoin = Singlton<GetDataMgr>.Instance.UpgradeGetCoin();
        titleText.text = IsClickInconBtn ? "金币不足" : string.Format("升到{0}级", GameDataMgr.Simple.Data.GameLevel + 1);
        coinText.text = "+" + mCoin;
    }

    public override void OnExit()
    {
        base.OnExit();
        IsClickInconBtn = false;
        //引导第7步:关闭升级面板进入下一步
        if (GameDataMgr.Simple.Data.GuideNowStep == 7) Singlton<GuideMgr>.Instance.AddStep();
    }
}
