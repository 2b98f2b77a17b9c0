/*
 * Daily sign-in panel with seven reward slots and an optional double toggle. Start fills each
 * slot's text from allNum and wires up the buttons. The claim button sets SignInItemMgr.ClickIndex
 * to today's index, but only after a rewarded ad when doubling is on. GetRaward then grants the
 * reward for a 1-based slot index: slot 7 adds allNum[6] to nowDebris, and every other slot adds
 * coins plus a cash amount shown in the red panel. The claim button is disabled on enter and
 * resume once today has already been signed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignPanel : BasePanel
{
    public Button closeBtn;
    public Button adGetBtn;
    public Toggle doubleToggle;
    public Transform signParent;
    private void Start()
    {
        InitCoinText();

        // Turning doubling on shows the claim button's first child and moves its second child to x
        // 24.9; turning it off hides the first child and moves the second back to x 0.
        doubleToggle.onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                adGetBtn.transform.GetChild(0).gameObject.SetActive(true);
                adGetBtn.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(24.9f, 2.19f);
            }
            else
            {
                adGetBtn.transform.GetChild(0).gameObject.SetActive(false);
                adGetBtn.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 2.19f);
            }
        });


        closeBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        adGetBtn.ButtonAddListener(() =>
        {
            // With doubling on, ClickIndex is set only if the rewarded ad completes; otherwise it
            // is set straight away.
            if (doubleToggle.isOn)
            {
                GameAdControl.Instance.ShowRwAd("qd_daily_video", () =>
                {
                    SignInItemMgr.Instance.ClickIndex.Value = SignInItemMgr.Instance.TodaySignIndex;
                });
            }
            else
            {
                SignInItemMgr.Instance.ClickIndex.Value = SignInItemMgr.Instance.TodaySignIndex;
            }
        });
    }
    public override void OnEnter()
    {
        base.OnEnter();
        // TodayIsHadSign is read again on each enter and resume, so the button reflects any
        // sign-in made since the last visit.
        adGetBtn.interactable = !SignInItemMgr.Instance.TodayIsHadSign.Value;
        GameAdControl.Instance.ShowBanner("banner");
        UmengDisMgr.Instance.CountOnNumber("daily_show");
    }
    public override void OnSume()
    {
        base.OnSume();
        adGetBtn.interactable = !SignInItemMgr.Instance.TodayIsHadSign.Value;
        GameAdControl.Instance.ShowBanner("banner");
    }
    /// <summary>
    /// Reward per slot. The array is 0-based, but GetRaward reads it as index - 1; the last entry
    /// is the nowDebris amount for slot 7.
    /// </summary>
    public int[] allNum = new int[7] { 10000, 50000, 100000, 500000, 1000000, 5000000, 200 };
    public void InitCoinText()
    {
        // Child i takes allNum[i], so signParent must have no more than seven children.
        for (int i = 0; i < signParent.childCount; i++)
        {
            signParent.GetChild(i).GetComponent<SignIn_Item>().coinText.SetText(allNum[i], 0, "+");
        }
        IDebug.Log("签到" + allNum[5]);
    }
    public void GetRaward(int index)
    {
        UmengDisMgr.Instance.CountOnPeoples("daily_qd", SignInItemMgr.Instance.TodaySignIndex.ToString());

        // This panel is popped before any red panel is pushed.
        UIPanelManager.Instance.PopPanel();
        // Slot 7 returns early, so it grants no coins and no cash.
        if (index == 7)
        {
            GameDataMgr.Simple.Data.nowDebris += allNum[index - 1];
            GameDataMgr.Simple.SaveData();
            ShowPublicTip.Instance.Show("工具碎片+200");
            return;
        }
        else
        {
            // Cash doubles with the toggle and is granted only when the red panel's second-state
            // close or get button is pressed.
            var mrmb = Singlton<MainGame>.Instance.GetGameRedRmb(Singlton<MainGame>.Instance.HaveRmb.Value) * (doubleToggle.isOn ? 2 : 1);
            var mData = new RedpanelV2.Data(RedpanelV2.PanelShowType.Two,
                RedpanelV2.TwoPanelBtnShowType.BtnInfo0,
                mrmb,
                (mpanel, mbtn) =>
                {
                    switch (mbtn)
                    {
                        case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                            UIPanelManager.Instance.PopPanel();
                            Singlton<MainGame>.Instance.UpdateGameRmb(mrmb);
                            break;
                        case RedpanelV2.PanelClickBtn.Two_GetBtn:
                            UIPanelManager.Instance.PopPanel();
                            Singlton<MainGame>.Instance.UpdateGameRmb(mrmb);
                            break;
                        case RedpanelV2.PanelClickBtn.One_CloseBtn:
                        case RedpanelV2.PanelClickBtn.One_OpenBtn:
                        case RedpanelV2.PanelClickBtn.Two_OpenAginBtn:
                        case RedpanelV2.PanelClickBtn.Two_DirectGetBtn:
                        case RedpanelV2.PanelClickBtn.DoubleGetBtn:
                            break;
                    }
                });
            UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, mData);
        }
        // Coins are granted immediately, without waiting for the red panel; for example, slot 3
        // with doubling on adds 100000 * 2 = 200000.
        Singlton<MainGame>.Instance.AddGameCoin(allNum[index - 1] * (doubleToggle.isOn ? 2:1));
        IDebug.Log("当前金币数量" + GameDataMgr.Simple.Data.Coin);
        GameDataMgr.Simple.SaveData();
    }
    public override void OnPause()
    {
        base.OnPause();
        GameAdControl.Instance.HideBanner();
    }
    public override void OnExit()
    {
        base.OnExit();
        GameAdControl.Instance.HideBanner();
        // After the banner is hidden, leaving the panel shows an interstitial ad.
        GameAdControl.Instance.ShowIntAd("qd_daily_half_int", false);
    }
}
