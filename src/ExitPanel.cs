/*
 * Asks the player to confirm quitting: the confirm button closes the application and the close
 * button pops the panel. Opening the panel shows an interstitial ad and sets the ad-playing flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPanel : BasePanel
{

    public Button sureBtn;
    public Button closeBtn;

    // Start is called before the first frame update
    void Start()
    {
        sureBtn.ButtonAddListener(() =>
        {
            Application.Quit();
        });

        closeBtn.ButtonAddListener(() => { UIPanelManager.Instance.PopPanel(); });
    }

   

    public override void OnEnter()
    {
        base.OnEnter();
        GameAdControl.Instance.ShowIntAd("exit_game_int", false);
        GameAdControl.IsPlayerAding = true;
    }
}
