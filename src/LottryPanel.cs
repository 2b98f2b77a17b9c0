/*
 * Runs a six-slot prize wheel next to a sign-in reward track. Begin spends one of the day's turns,
 * picks a slot with RandRamgRewad and spins the wheel with StartTurn. When the tween ends,
 * TurnCallBack grants the prize. A spin is free while LotterytableFreeRemains is below 2;
 * otherwise it waits for a rewarded video. The panel's CanvasGroup stays non-interactive from the
 * start of a spin until TurnCallBack, and RefeshUI redraws every counter from the GameDataMgr data
 * after each change.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LottryPanel : BasePanel
{
    public Button exchangeBtn;
    public Button closeBtn;
    public Button turnBtn;
    public RectTransform transTurntableTrans;
    public Text trunTimes;
    public Transform signParent;
    public Button signBtn;
    public Image PiecesImg;
    public Text PiecesText;
    public Transform panel;

    public Transform tip;
    public Transform FreeArea;
    public Transform VideoArea;

    /// <summary>
    /// Slot weights out of a total of 100. The running sums are 20, 55, 65, 65, 100, 100, so slots
    /// 3 and 5 can never be drawn.
    /// </summary>
    private int[] probability = new int[] { 20, 35, 10, 0, 35, 0 };
    /// <summary>
    /// Sign-in reward for each day index, also shown on the matching PhoneItem in RefeshUI.
    /// </summary>
    public int[] piecesNum = new int[] { 5, 10, 5, 10, 5, 10, 20 };

    private void Start()
    {
        exchangeBtn.ButtonAddListener(() =>
        {
            tip.gameObject.SetActive(true);
            // Hides the tip again one second after it was shown.
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                tip.gameObject.SetActive(false);
            });
        });
        turnBtn.ButtonAddListener(Begin);
        closeBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        signBtn.ButtonAddListener(() =>
        {
            if (GameDataMgr.SimpleDay.Data.canSign)
            {
                // SignDay picks the reward before it is incremented, so SignDay 1 adds 10 pieces
                // and moves on to day 2.
                GameDataMgr.Simple.Data.phonePieces += piecesNum[GameDataMgr.Simple.Data.SignDay];
                GameDataMgr.Simple.Data.SignDay++;
                // Clearing canSign disables the button on the next RefeshUI and blocks a second
                // claim until canSign is set again.
                GameDataMgr.SimpleDay.Data.canSign = false;

                // Both stores are saved because the pieces and day live in Simple while the flag
                // lives in SimpleDay.
                GameDataMgr.Simple.SaveData();
                GameDataMgr.SimpleDay.SaveData();
            }

            RefeshUI();
        });
    }

    public override void OnEnter()
    {
        base.OnEnter();

        RefeshUI();

        GameAdControl.Instance.ShowBanner("banner");
    }

    public override void OnSume()
    {
        base.OnSume();

        GameAdControl.Instance.ShowBanner("banner");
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
        // Leaving the panel also shows an interstitial ad as well as hiding the banner.
        GameAdControl.Instance.ShowIntAd("zp_half_int", false);
    }

    public void RefeshUI()
    {
        signBtn.interactable = GameDataMgr.SimpleDay.Data.canSign;
        trunTimes.text = string.Format("剩余：{0} / 10", GameDataMgr.SimpleDay.Data.TurnTimes);
        // Fill runs on a 100-piece scale, so 35 pieces gives 0.35.
        PiecesImg.fillAmount = GameDataMgr.Simple.Data.phonePieces / 100f;
        PiecesText.text = GameDataMgr.Simple.Data.phonePieces.ToString() + "/100";

        for (int i = 0; i < signParent.childCount; i++)
        {
            signParent.GetChild(i).GetComponent<PhoneItem>().RefreshSelf(i, piecesNum[i]);
        }

        // Begin increments this counter on each free spin, so after two free spins the video area
        // replaces the free one.
        if (GameDataMgr.Simple.Data.LotterytableFreeRemains < 2)
        {
            FreeArea.ShowCanvasGroup();
            VideoArea.HideCanvasGroup();
        }
        else
        {
            FreeArea.HideCanvasGroup();
            VideoArea.ShowCanvasGroup();
        }
    }

    public void Begin()
    {
        if (GameDataMgr.SimpleDay.Data.TurnTimes > 0)
        { 
            if (GameDataMgr.Simple.Data.LotterytableFreeRemains < 2)
            {
                GameDataMgr.SimpleDay.Data.TurnTimes--;
                // Re-enabled only in TurnCallBack, so the panel's controls stay locked while the
                // wheel turns.
                transform.GetComponent<CanvasGroup>().interactable = false;

                int rand = RandRamgRewad();
                // StartTurn targets an absolute angle, so the wheel must start from zero to land
                // on the chosen slot.
                transTurntableTrans.eulerAngles = Vector3.zero;
                StartTurn(rand, () =>
                {
                    TurnCallBack(rand);
                });

                GameDataMgr.SimpleDay.SaveData();
                WithdrawSignDataMgr.Instance.UpdateData(WithdrawSignDataMgr.Type.LuckTabble);

                // Not saved here; it is persisted by Simple.SaveData in TurnCallBack after the
                // tween ends.
                GameDataMgr.Simple.Data.LotterytableFreeRemains++;
            }
            else
            {
                // On this path the turn is spent only inside the ad callback, and the free counter
                // is left unchanged.
                GameAdControl.Instance.ShowRwAd("zp_video", () =>
                {
                    UmengDisMgr.Instance.CountOnNumber("lucky_zp_join");
                    GameDataMgr.SimpleDay.Data.TurnTimes--;
                    transform.GetComponent<CanvasGroup>().interactable = false;

                    int rand = RandRamgRewad();
                    transTurntableTrans.eulerAngles = Vector3.zero;
                    StartTurn(rand, () =>
                    {
                        TurnCallBack(rand);
                    });

                    GameDataMgr.SimpleDay.SaveData();
                    WithdrawSignDataMgr.Instance.UpdateData(WithdrawSignDataMgr.Type.LuckTabble);
                });
            }
        }
        else
        {
            ShowPublicTip.Instance.Show("今日次数已耗尽,明天再来吧!");
        }
    }

    public void ShowTurnProp(int index, int num = 1)
    {
        panel.parent.gameObject.SetActive(true);
        panel.GetChild(0).GetComponent<Image>().sprite = transTurntableTrans.GetChild(index).GetComponentInChildren<Image>().sprite;
        panel.GetChild(0).GetComponent<Image>().SetNativeSize();
        panel.GetChild(1).GetComponent<Text>().text = "x" + num;
    }

    public void TurnCallBack(int i)
    {
        IDebug.Log("获取的道具：" + i);

        // Cases match the wheel slots. Slot 3 has no case because its weight is 0.
        switch (i)
        {
            case 0:
                AwardData data = new AwardData("工具碎片+200", transTurntableTrans.GetChild(i).GetComponentInChildren<Image>().sprite);
                UIPanelManager.Instance.PushPanel(PanelType.AwardPanel, false, data);
                GameDataMgr.Simple.Data.nowDebris += 200;
                Singlton<Withdraw_RedSchduleMgr>.Instance.AutoAddRedSchdule(out _, out _);
                break;

            case 1:
                // Offers 20% of the value from GetGameRedRmb and credits it when either the get
                // button or the close button is clicked.
                var value1 = MainGame.Instance.GetGameRedRmb(MainGame.Instance.HaveRmb.Value) * 0.2f;
                RedpanelV2.Data rpdata = new RedpanelV2.Data(RedpanelV2.PanelShowType.Two, RedpanelV2.TwoPanelBtnShowType.BtnInfo0, value1, (mpanel, mbtnClick) =>
                    {
                        switch (mbtnClick)
                        {
                            case RedpanelV2.PanelClickBtn.Two_GetBtn:
                            case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                                UIPanelManager.Instance.PopPanel();
                                MainGame.Instance.UpdateGameRmb(value1);
                                break;
                        }
                    });

                UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, rpdata);
                break;

            case 2:
                GameDataMgr.Simple.Data.WokerLevel += 1;
                MainGame.Instance.BuyWorker();
                var data3 = new AwardData("工人+1", transTurntableTrans.GetChild(i).GetComponentInChildren<Image>().sprite);
                UIPanelManager.Instance.PushPanel(PanelType.AwardPanel, false, data3);
                Singlton<Withdraw_RedSchduleMgr>.Instance.AutoAddRedSchdule(out _, out _);
                break;

            case 4:
                var value2 = MainGame.Instance.GetGameRedRmb(MainGame.Instance.HaveRmb.Value) * 0.3f;
                RedpanelV2.Data rpdata1 = new RedpanelV2.Data(RedpanelV2.PanelShowType.Two, RedpanelV2.TwoPanelBtnShowType.BtnInfo0, value2, (mpanel, mbtn) =>
                    {
                        switch (mbtn)
                        {
                            case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                            case RedpanelV2.PanelClickBtn.Two_GetBtn:
                                UIPanelManager.Instance.PopPanel();
                                MainGame.Instance.UpdateGameRmb(value2);
                                break;
                        }
                    });

                UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, rpdata1);
                break;

            case 5:
                break;
        }

        // Also persists the LotterytableFreeRemains increment made in Begin.
        GameDataMgr.Simple.SaveData();

        transform.GetComponent<CanvasGroup>().interactable = true;

        RefeshUI();
    }

    public int RandRamgRewad()
    {
        var sum = 0;
        for (int i = 0; i < probability.Length; i++)
        {
            sum += probability[i];
        }

        // The integer overload excludes the upper bound, so rand falls in 0..99.
        var rand = UnityEngine.Random.Range(0, sum);

        var num = 0;
        for (int i = 0; i < probability.Length; i++)
        {
            num += probability[i];

            // For example, rand 30 fails against 20 and passes against 55, which returns slot 1.
            if (rand < num)
            {
                if(i == 0)
                {
                    // Slot 0 pays out only while the flag for the current lockNum is true, and
                    // drawing it clears the flag. Otherwise the whole draw is repeated, and each
                    // repeat ends with probability 0.8.
                    if(GameDataMgr.Complex.Data.mList_TurnCanGetDebris[GameDataMgr.Simple.Data.lockNum - 1] == true)
                    {
                        GameDataMgr.Complex.Data.mList_TurnCanGetDebris[GameDataMgr.Simple.Data.lockNum - 1] = false;
                        return i;
                    }
                    else
                    {
                        return RandRamgRewad();
                    }
                }
                return i;
            }
        }

        // Reached only if the weights sum to 0.
        return 0;
    }

    public void StartTurn(int rangeNum, TweenCallback callback = null, params Sprite[] sprites)
    {
        float angle = 0;

        // Adds five full turns plus the slot's share of a circle in integer arithmetic, so slot 4
        // gives 1800 + 240 = 2040 degrees.
        angle += 1800 + rangeNum * 360 / probability.Length;

        // FastBeyond360 keeps the extra full turns. The callback fires once the two-second
        // rotation completes.
        transTurntableTrans.DOLocalRotate(new Vector3(0, 0, angle), 2, RotateMode.FastBeyond360).OnComplete(callback);
    }
}
