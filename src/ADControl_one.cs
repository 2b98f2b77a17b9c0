/*
 * Subclass of ADControlBase that adds play rules before delegating to the base class. Message ads
 * and interstitials show only when InitKeyMgr allows the id at the player's current game level.
 * The splash is skipped while the launch counter is 1. Each statistics event is also saved through
 * PublicLogInfo.
 */
using UnityEngine;
/// <summary>
/// 广告配置方案
/// </summary>
public class ADControl_one : ADControlBase {

    int GameLevel;

    public override void GetInitADSwithInfo(string initKey, AndroidControl.Message message)
    {
        base.GetInitADSwithInfo(initKey, message);

    }

    public override void ShowMessageAd(string id)
    {
        if (!InitKeyMgr.Instance.IsCouldPlayInit(id, GameDataMgr.Simple.Data.GameLevel)) {
            return;
        }

        base.ShowMessageAd(id);
    }

    public override void ShowIntAd(string id)
    {


        if (!InitKeyMgr.Instance.IsCouldPlayInit(id, GameDataMgr.Simple.Data.GameLevel)) {
            return;
        }

        base.ShowIntAd(id);
    }

    public override void ShowBanner(string key)
    {
        base.ShowBanner(key);
    }

    public override void ShowSplash(string key)
    {


        // EnterGames is 1 only on the launch where no counter had been saved, so that launch shows
        // no splash.
        if (ADControlDataMgr.Instance.mData.EnterGames == 1)
        {
            return;
        }

        base.ShowSplash(key);
    }

    public override void ShowRwAd(string id,
		AndroidControl.Callback complete,
		AndroidControl.Callback close = null,
		AndroidControl.Callback fail = null)
    {
        base.ShowRwAd(id,complete,close,fail );
    }

    public override void UMStatistics(string id, string table = null)
    {
        base.UMStatistics(id,table);

        PublicLogInfo.SaveUmeng(id,table);
    }
}
