/*
 * Pushes the main-type schedule panel on enter and places it under this panel's transform. Shows a
 * banner while active, hiding it on pause and exit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EnterDayRewardPanel : BasePanel
{
    public override void OnEnter()
    {
        base.OnEnter();
        Singlton<UIStackOnShareSchdule>.Instance.PushPanelAndGetThis(UIStackOnShareSchdule.Type.main,false).SetParent(this.transform);
        GameAdControl.Instance.ShowBanner("banner");
    }

    public override void OnPause()
    {
        base.OnPause();
        GameAdControl.Instance.HideBanner();
    }

    public override void OnSume()
    {
        base.OnSume();
        GameAdControl.Instance.ShowBanner("banner");
    }

    public override void OnExit()
    {
        base.OnExit();
        GameAdControl.Instance.HideBanner();
        // The interstitial plays only on exit, after the banner is hidden, and not on pause.
        GameAdControl.Instance.ShowIntAd("daily_award_half_int");
    }

  
}
