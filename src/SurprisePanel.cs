/*
 * Offers a reserve step followed by a claim step. Reserving saves a flag with the current game
 * time. When the stored day differs from the current day, the claim button replaces the reserve
 * button. Claiming plays a rewarded ad whose callback adds 2 to the game balance, switches the
 * skip type and saves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SurprisePanel : BasePanel
{

    public Button closeBtn;
    public Button orderBtn;
    public Button getBtn;
    public Transform target;

    void Start()
    {
        closeBtn.ButtonAddListener(()=> UIPanelManager.Instance.PopPanel());

        orderBtn.ButtonAddListener(() =>
        {
            UmengDisMgr.Instance.CountOnPeoples("twoyuan");
            GameDataMgr.Simple.Data.SkinOrder = true;
            GameDataMgr.Simple.Data.OrderDay = GameTime.GameClock.NowTime;
            GameDataMgr.Simple.SaveData();

            DoCloseAnim();
            RefeshUI();
        });
        getBtn.ButtonAddListener(() =>
        {
            GameAdControl.Instance.ShowRwAd("skin_video", () =>
            {             
                Singlton<MainGame>.Instance.UpdateGameRmb(2f);
                Singlton<MainGame>.Instance.UsingSkipType.Value = SkipMgr.SkipType.DianWan;               
                GameDataMgr.Simple.SaveData();
            });

            // These run outside the ad callback, so the flag is set and the panel popped whether
            // or not the reward is granted.
            GameDataMgr.Simple.Data.SkinGet = true;
            UIPanelManager.Instance.PopPanel();
        });
    }
   
    //关闭的动画
    public void DoCloseAnim()
    {
        UIPanelManager.Instance.PopPanel();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        //处理一下显示
        RefeshUI();
        UmengDisMgr.Instance.CountOnNumber("twoyuan_show");
    }


    //主要是判断是否领取奖励了
    public void RefeshUI()
    {
        // With no reservation nothing changes, and the buttons keep their scene state.
        if (GameDataMgr.Simple.Data.SkinOrder)
        {
            // When the stored day differs from the current day, the reserve button is removed and
            // the claim button shown. On the same day, the reserve button stays visible but
            // disabled.
            if (GameDataMgr.Simple.Data.OrderDay.Day != GameTime.GameClock.NowTime.Day)
            {
                orderBtn.gameObject.SetActive(false);
                getBtn.gameObject.SetActive(true);
            }
            else
            {
                orderBtn.interactable = false;
                getBtn.gameObject.SetActive(false);
            }
        }
    }
}
