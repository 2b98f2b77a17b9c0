/*
 * Shows a wake-up interstitial and a RedpanelV2 reward panel when the game run state turns true.
 * AutoCreat makes one persistent host object in play mode, and its Start subscribes to
 * GameStatue_RunForward. The ad is tried only once the guide step reaches 10 and none of the
 * blocking flags is set, and a one-second timer then clears those flags for the next attempt.
 */
using UnityEngine;
using System;
using UniRx;
using UnityEngine.SceneManagement;

public class ListenAutoShowInitAD : MonoBehaviour
{
    public static void AutoCreat()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        GameObject gameObject = new GameObject("ListenAutoShowInitAD");
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<ListenAutoShowInitAD>();
    }
    void Start()
    {
        // Skip(1) drops the first emitted value, so only later values trigger the ad; AddTo ends
        // the subscription when this component is destroyed.
        ListenGameRunState.GameStatue_RunForward.Skip(1).Subscribe((value)=> {
            if (value)
            {
                if (ReciveAnddroidHelp.IsRunningXiaoman)
                {
                    return;
                }


                IDebug.Log(string.Format("尝试调起唤醒广告：{0}/{1}:引导:{2}-是否激活插屏:{3}", WechatInfo.IsRunWechatCall, GameAdControl.IsPlayerAding, GameDataMgr.Simple.Data.GuideNowStep,MainGame.Instance.IsActiveHuanxinAD));


                if (GameDataMgr.Simple.Data.GuideNowStep >= 10)
                {
                    if (!WechatInfo.IsRunWechatCall && !GameAdControl.IsPlayerAding)
                    {
                        // Returning here also skips the one-second reset below, so
                        // IsActiveHuanxinAD stays false until other code sets it.
                        if (!MainGame.Instance.IsActiveHuanxinAD)
                            return;

                        GameAdControl.Instance.ShowIntAd("game_awaken_int");

                        BasePanel peekPanel = UIPanelManager.Instance.GetPeekPanel();
                        // If the top panel is already a RedpanelV2 or LoadScensePanel, no second
                        // panel is pushed; this early return also skips the flag reset.
                        if (peekPanel.GetComponent<RedpanelV2>() != null || peekPanel.GetComponent<LoadScensePanel>() != null)
                        {
                            return;
                        }

                        // The amount is computed once here, and either the close or the get button
                        // on the second panel credits that same value.
                        float red = MainGame.Instance.GetGameRedRmb(MainGame.Instance.HaveRmb.Value);
                        RedpanelV2.Data redData = new RedpanelV2.Data(RedpanelV2.PanelShowType.One, RedpanelV2.TwoPanelBtnShowType.BtnInfo0, red, (mPanel, mClickBtn) => {
                            switch (mClickBtn)
                            {
                                case RedpanelV2.PanelClickBtn.One_CloseBtn:
                                    UIPanelManager.Instance.PopPanel();
                                    break;
                                case RedpanelV2.PanelClickBtn.One_OpenBtn:
                                    // The second panel appears only from the rewarded ad's
                                    // complete callback, which runs at once when ads are closed.
                                    GameAdControl.Instance.ShowRwAd("game_awaken_video", () => {
                                        mPanel.OnePanelIsShow(false);
                                        mPanel.TwoPanelIsShow(true, true);
                                    });
                                    break;
                                case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                                    UIPanelManager.Instance.PopPanel();
                                    MainGame.Instance.UpdateGameRmb(red);
                                    UmengDisMgr.Instance.CountOnNumber("awaken_hb_get");
                                    break;
                                case RedpanelV2.PanelClickBtn.Two_GetBtn:
                                    UIPanelManager.Instance.PopPanel();
                                    MainGame.Instance.UpdateGameRmb(red);
                                    UmengDisMgr.Instance.CountOnNumber("awaken_hb_get");
                                    break;
                            }
                        });
                        UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, redData);

                        UmengDisMgr.Instance.CountOnNumber("awaken_hb_show");

                    }
                    // Runs after any attempt past the guide check that did not return early,
                    // clearing the flags so the next run-state change can show an ad again.
                    Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ => {
                        GameAdControl.IsPlayerAding = false;
                        WechatInfo.IsRunWechatCall = false;
                        MainGame.Instance.IsActiveHuanxinAD=true;
                    });

                }
            }
        }).AddTo(this);

    }
}
