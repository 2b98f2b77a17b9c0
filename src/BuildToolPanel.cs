/*
 * Runs the panel where the player forges tool fragments, with lockNum as the current tool slot and
 * nowDebris as its fragment count, both in GameDataMgr.Simple. MAwake snaps the moving parts
 * off-screen. Start wires the buttons. OnEnter slides them in, credits fragments built while away
 * and runs a one-time guide. Every fragment gain goes through AddDebris, which pays coins, lets
 * JudgeDebris unlock the next tool, saves and refreshes the reds counter. The progress bar is
 * animated by SchduleAni, whose completion moves the reds tip along fixed fill nodes. A 60-second
 * ten-speed boost is shared through MainGame.BuildToolIsSpeeding.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;

public class BuildToolPanel : BasePanel
{
    /// <summary>
    /// Publishes this panel as the static Instance, then lets InitAni cache the moving areas and
    /// snap them to their hidden positions, so the first EnterAni has somewhere to slide from.
    /// </summary>
    protected override void MAwake()
    {
        base.MAwake();
        BuildToolPanel.Instance = this;
        this.InitAni();
    }

    private void Start()
    {
        // Taps are ignored while the ten-speed boost is running. Otherwise changeSpeed is set,
        // which makes FlyTools award 3 fragments per flight instead of 1.
        this.onClickBtn.onClick.AddListener(delegate
        {
            if (this.VideoSpeedIsActive)
            {
                return;
            }
            Singlton<MainGame>.Instance.ClickScreen("effect_dianji", UIPanelManager.Instance.mUIFrameCanvas.transform);
            BuildScene.changeSpeed = true;
            BuildScene.SetBgAni(this.ClickSpeedBg, 1.5f);
            BuildScene.SetAnimSpeed(5f);
        });
        this.closeBtn.ButtonAddListener(delegate()
        {
            UIPanelManager.Instance.PopPanel();
        });
        this.mTenSpeedBtnBg = this.tenSpeedBtn.transform.Find("bg").GetComponent<Image>();
        // Both boost paths capture this one value, so the fill drain and the timer that ends the
        // boost always last the same 60 seconds.
        float mTenSpeedTime = 60f;
        this.tenSpeedBtn.ButtonAddListener(delegate()
        {
            // The shared speeding flag stops a second boost from starting while one is running,
            // whichever path started it.
            if (Singlton<MainGame>.Instance.BuildToolIsSpeeding.Value)
            {
                return;
            }
            // 免费加速一次
            if (!GameDataMgr.SimpleDay.Data.BuildToolIsGiveFreeVideo)
            {
                // The free-use flag is set and saved before the boost starts, and the video icon
                // is refreshed at once. Any later tap therefore takes the ad path.
                GameDataMgr.SimpleDay.Data.BuildToolIsGiveFreeVideo = true;
                GameDataMgr.SimpleDay.SaveData();
                this.InitBuildToolIsGiveFreeVideo();
                this.VideoSpeedIsActive = true;
                BuildScene.changeSpeed = true;
                Singlton<MainGame>.Instance.BuildToolIsSpeeding.Value = true;
                // The button fill drains linearly to 0 over the boost. The timer then kills the
                // tween without completing it, refills the button to 1 and clears both boost
                // flags.
                this.mTenTotween = this.mTenSpeedBtnBg.DOFillAmount(0f, mTenSpeedTime).SetEase(Ease.Linear);
                Observable.Timer(UnRixTimeMgr.GetDelaySecondTime(mTenSpeedTime)).Subscribe(delegate (long _)
                {
                    this.mTenTotween.Kill(false);
                    this.mTenSpeedBtnBg.fillAmount = 1f;
                    this.VideoSpeedIsActive = false;
                    Singlton<MainGame>.Instance.BuildToolIsSpeeding.Value = false;
                });
            }
            // 拉视频
            else
            {
                // The boost only starts inside the rewarded-ad callback. It mirrors the free path
                // and also counts a "tool_speed" event.
                GameAdControl.Instance.ShowRwAd("tool_js_video", delegate
                {
                    Singlton<MainGame>.Instance.BuildToolIsSpeeding.Value = true;
                    this.VideoSpeedIsActive = true;
                    this.mTenTotween = this.mTenSpeedBtnBg.DOFillAmount(0f, mTenSpeedTime).SetEase(Ease.Linear);
                    Observable.Timer(UnRixTimeMgr.GetDelaySecondTime(mTenSpeedTime)).Subscribe(delegate (long _)
                    {
                        this.mTenTotween.Kill(false);
                        this.mTenSpeedBtnBg.fillAmount = 1f;
                        this.VideoSpeedIsActive = false;
                        Singlton<MainGame>.Instance.BuildToolIsSpeeding.Value = false;
                    });
                    // 视频播放次数
                    UmengDisMgr.Instance.CountOnNumber("tool_speed", null);
                }, null, null);
            }
        });
        IDebug.Log("BuildScene/buildui" + (GameDataMgr.Simple.Data.lockNum - 1));
        this.getToolButton.ButtonAddListener(delegate()
        {
            this.getToolButton.gameObject.SetActive(false);
            // Hides itself so it can't be pressed twice, then sends the current lockNum to the
            // worker update and closes the panel.
            Singlton<MainGame>.Instance.UpdateWorkerOnceMoveBricks(GameDataMgr.Simple.Data.lockNum);
            UIPanelManager.Instance.PopPanel();
        });
        // CheckRedsInfo does nothing while mRedCollect is null. It is therefore run again right
        // after the collector is created, and again whenever the collector reports a refresh.
        this.mRedCollect = new BuildToolRedCollector(BuildToolPanel.BuildToolRedCollectorKey, this.OpenRedBtn, delegate(bool isRefresh)
        {
            if (isRefresh)
            {
                this.CheckRedsInfo();
            }
        });
        this.CheckRedsInfo();
    }
    /// <summary>
    /// Shows prefab previews named "BuildScene/buildui" plus a number. With lockNum 2, uig1 gets
    /// buildui1 and uig2 gets buildui2. At lockNum 4 or more, only buildui3 is shown, centred in
    /// uig1, and the second slot and the progress bar are hidden.
    /// </summary>
    public void InitModeUI()
    {
        if (GameDataMgr.Simple.Data.lockNum >= 4)
        {
            RectTransform mRect1 = this.uig1.transform.parent.GetComponent<RectTransform>();
            mRect1.anchoredPosition = new Vector2(0, mRect1.anchoredPosition.y);
            this.uig2.transform.parent.gameObject.SetActive(false);
            // Removes the existing first child before instantiating, so repeated entries don't
            // stack previews in the slot.
            if (this.uig1.childCount == 0)
            {
                UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("BuildScene/buildui" + (GameDataMgr.Simple.Data.lockNum - 1)), this.uig1);
            }
            else
            {
                UnityEngine.Object.Destroy(this.uig1.GetChild(0).gameObject);
                UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("BuildScene/buildui" + (GameDataMgr.Simple.Data.lockNum - 1)), this.uig1);
            }
            this.debriProgress.transform.parent.gameObject.SetActive(false);
            return;
        }
        if (this.uig1.childCount == 0)
        {
            UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("BuildScene/buildui" + (GameDataMgr.Simple.Data.lockNum - 1)), this.uig1);
        }
        else
        {
            UnityEngine.Object.Destroy(this.uig1.GetChild(0).gameObject);
            UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("BuildScene/buildui" + (GameDataMgr.Simple.Data.lockNum - 1)), this.uig1);
        }
        if (this.uig2.childCount == 0)
        {
            UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("BuildScene/buildui" + GameDataMgr.Simple.Data.lockNum), this.uig2);
            return;
        }
        UnityEngine.Object.Destroy(this.uig2.GetChild(0).gameObject);
        UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("BuildScene/buildui" + GameDataMgr.Simple.Data.lockNum), this.uig2);
    }
    /// <summary>
    /// JudgeDebris runs before InitModeUI, so an unlock triggered by stored fragments shows the new
    /// tool's previews on this same entry.
    /// </summary>
    public override void OnEnter()
    {
        this.tenSpeedBtn.gameObject.SetActive(true);
        this.getToolPanel.gameObject.SetActive(false);
        this.getToolButton.gameObject.SetActive(true);
        this.EnterAni();
        this.ShowPanel();
        this.Main.localScale = Vector3.one;
        this.JudgeDebris();
        this.InitModeUI();
        Singlton<AirCorridorPathControl>.Instance.CleanAllAirCorridor();
        Singlton<BrickPileMgr>.Instance.HideAllBrickPile();
        Singlton<MainGame>.Instance.IsShowAirbubbleCanvas(false);
        this.BackAddDerisDir.transform.HideCanvasGroup();
        // After 2 seconds, fragments built in the background (GetHadBuilds) are announced with a
        // pulse, added through AddDebris and counted up on the bar. The counter is then reset to 0
        // so the same fragments aren't credited on the next entry.
        Observable.Timer(UnRixTimeMgr.GetDelaySecondTime(2f)).Subscribe(delegate (long _)
        {
            int awayDebris = Singlton<MainGame>.Instance.GetHadBuilds;
            if (awayDebris > 0)
            {
                this.BackAddDerisDir.transform.ShowCanvasGroup();
                this.BackAddDerisDir.text = "后台锻造碎片数量:" + awayDebris;
                this.BackAddDerisDir.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).OnComplete(delegate
                {
                    this.BackAddDerisDir.transform.DOScale(Vector3.one, 0.3f).OnComplete(delegate
                    {
                        Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(delegate (long _1)
                        {
                            this.BackAddDerisDir.transform.HideCanvasGroup();
                        });
                        this.AddDebris(awayDebris);
                        this.SchduleAniAdded(awayDebris);
                        Singlton<MainGame>.Instance.GetHadBuilds = 0;
                    });
                });
            }
        });
        this.BrackMask.transform.HideCanvasGroup();
        this.PeopleIcon.transform.HideCanvasGroup();
        // The guide runs only once: its flag is saved immediately. Three listeners share the local
        // index, stepping 0 to 1 on the click button, 1 to 2 on the speed button and up to 3 on
        // close. These listeners are added alongside the ones from Start, so each button's normal
        // action still runs.
        if (!GameDataMgr.Simple.Data.IsShowBuildToolsGuide)
        {
            int index = 0;
            this.DirPoint.parent.position = this.onClickBtn.transform.position;
            this.DirPoint.parent.rotation = Quaternion.Euler(Vector3.zero);
            RectTransform point = this.DirPoint.GetComponent<RectTransform>();
            Vector2 v2 = point.anchoredPosition;
            // The pointer loops forever between its resting anchored position and (-77, 60).
            Vector2 toVec2 = new Vector2(-77, 60);
            Sequence toolsDirSeq = DOTween.Sequence();
            toolsDirSeq.Append(point.DOAnchorPos(toVec2, .5f));
            toolsDirSeq.Append(point.DOAnchorPos(v2, .3f));
            toolsDirSeq.SetLoops(-1);
            GameDataMgr.Simple.Data.IsShowBuildToolsGuide = true;
            GameDataMgr.Simple.SaveData();
            // The speed button stays disabled until the guide reaches it. The click button is also
            // disabled for the first second, until the pointer appears and its parent is raised
            // above the mask.
            this.tenSpeedBtn.interactable = false;
            this.BrackMask.SetAsLastSibling();
            this.BrackMask.transform.ShowCanvasGroup();
            this.DirPoint.transform.HideCanvasGroup();
            this.PeopleIcon.transform.ShowCanvasGroup();
            UmengDisMgr.Instance.CountOnPeoples("first_guide", "ToolBuilding_1");
            this.PeopleDir.GetComponent<Text>().text = "点击打造按钮,可以提升打造速度哟。\n快来试试吧!";
            this.onClickBtn.interactable = false;
            Observable.Timer(UnRixTimeMgr.GetDelaySecondTime(1f)).Subscribe(delegate (long _)
            {
                this.DirPoint.transform.ShowCanvasGroup();
                this.onClickBtn.transform.parent.SetAsLastSibling();
                this.onClickBtn.interactable = true;
            });
            this.onClickBtn.onClick.AddListener(delegate ()
            {
                // The first click moves the guide to step 1. The mask and hint then hide for 1.5
                // seconds and come back with the next hint. Half a second later the pointer moves
                // to the speed button, which is enabled and raised.
                if (index == 0)
                {
                    index++;
                }
                if (index == 1)
                {
                    this.BrackMask.SetAsLastSibling();
                    this.BrackMask.transform.HideCanvasGroup();
                    this.PeopleIcon.transform.HideCanvasGroup();
                    this.DirPoint.parent.transform.HideCanvasGroup();
                    Observable.Timer(UnRixTimeMgr.GetDelaySecondTime(1.5f)).Subscribe(delegate (long _)
                    {
                        this.BrackMask.transform.ShowCanvasGroup();
                        this.PeopleIcon.transform.ShowCanvasGroup();
                        UmengDisMgr.Instance.CountOnPeoples("first_guide", "ToolBuilding_2");
                        this.PeopleDir.GetComponent<Text>().text = "点击加速按钮,可以提升十倍加速!";
                        Observable.Timer(UnRixTimeMgr.GetDelaySecondTime(0.5f)).Subscribe(delegate (long _1)
                        {
                            this.DirPoint.parent.position = this.tenSpeedBtn.transform.position;
                            this.DirPoint.parent.transform.ShowCanvasGroup();
                            this.tenSpeedBtn.interactable = true;
                            this.tenSpeedBtn.transform.SetAsLastSibling();
                        });
                    });
                }
            });
            // Records the close button's parent so it can be put back after being moved under the
            // mask's parent to sit above the mask.
            Transform closeDefalutParnet = this.closeBtn.transform.parent;
            this.tenSpeedBtn.onClick.AddListener(delegate ()
            {
                if (index == 1)
                {
                    index++;
                }
                // Step 2 brings the close button above the mask after 1.5 seconds. The pointer is
                // turned 180 degrees on Y so that it faces the other way.
                if (index == 2)
                {
                    this.BrackMask.SetAsLastSibling();
                    this.BrackMask.transform.HideCanvasGroup();
                    Observable.Timer(UnRixTimeMgr.GetDelaySecondTime(1.5f)).Subscribe(delegate (long _)
                    {
                        // A close pressed before this has already ended the guide.
                        if (index != 2)
                        {
                            return;
                        }
                        this.BrackMask.transform.ShowCanvasGroup();
                        UmengDisMgr.Instance.CountOnPeoples("first_guide", "ToolBuilding_Exit");
                        this.PeopleDir.GetComponent<Text>().text = "点击退出,可让其后台自动打造工作哟!";
                        closeDefalutParnet = this.closeBtn.transform.parent;
                        this.closeBtn.transform.SetParent(this.BrackMask.parent);
                        this.closeBtn.transform.SetAsLastSibling();
                        this.DirPoint.parent.position = this.closeBtn.transform.position;
                        this.DirPoint.parent.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    });
                }
            });
            this.closeBtn.onClick.AddListener(delegate()
            {
                // Each press advances the step. On reaching 3, the mask is hidden and the close
                // button returned to its parent. The step is then bumped to 4 so this block can't
                // run again.
                index++;
                if (index == 3)
                {
                    this.BrackMask.transform.HideCanvasGroup();
                    this.closeBtn.transform.SetParent(closeDefalutParnet);
                    index++;
                }
            });
        }
        this.InitBuildToolIsGiveFreeVideo();
        Singlton<AirBubbleControl>.Instance.RecycleAllAirbubble();

        this.CheckRedsInfo();
    }
    /// <summary>
    /// The video icon is shown only once the free boost has been used, so it marks that the next
    /// boost needs an ad.
    /// </summary>
    private void InitBuildToolIsGiveFreeVideo()
    {
        if (!GameDataMgr.SimpleDay.Data.BuildToolIsGiveFreeVideo)
        {
            this.TenSpeedVideoIcon.SetActive(false);
            return;
        }
        this.TenSpeedVideoIcon.SetActive(true);
    }

    private void InitAni()
    {
        this.mUpArea = base.transform.Find("Main/UpArea");
        this.mScrollView = base.transform.Find("Main/Scroll View");
        this.ExitAni();
    }
    private void EnterAni()
    {
        // After a 0.3 second delay, the parts slide in with a bounce. Screens at least twice as
        // tall as wide, such as 1080x2340 at about 2.17, use a lower UpArea target of -712 instead
        // of -667, plus fixed Y positions for the buttons. The bar values are refreshed at the
        // same time. AddTo ties the timer to this component's lifetime.
        Observable.Timer(TimeSpan.FromSeconds(0.3f)).Subscribe(delegate (long _)
        {
            if (Screen.height / TryParseExtension.IntToFloat(Screen.width) >= 2f)
            {
                this.mUpArea.GetComponent<RectTransform>().DOAnchorPosY(-712f, this.mAniMoveTime, false).SetEase(this.mAniEnterEase);
                RectTransform mTenSpeedPanelRect = this.tenSpeedBtn.transform.GetComponent<RectTransform>();
                mTenSpeedPanelRect.DOAnchorPosX(290, this.mAniMoveTime, false).SetEase(this.mAniEnterEase);
                mTenSpeedPanelRect.DOAnchorPosY(-454, 0, false);
                RectTransform onClickBtnParentRect = this.onClickBtn.transform.parent.GetComponent<RectTransform>();
                onClickBtnParentRect.DOAnchorPosX(290, this.mAniMoveTime, false).SetEase(this.mAniEnterEase);
                onClickBtnParentRect.DOAnchorPosY(-610, 0, false);
                RectTransform openRedBtnRect = this.OpenRedBtn.GetComponent<RectTransform>();
                openRedBtnRect.DOAnchorPosX(-305.5f, this.mAniMoveTime, false).SetEase(this.mAniEnterEase);
                openRedBtnRect.DOAnchorPosY(-432.2f, 0, false);
            }
            else
            {
                this.mUpArea.GetComponent<RectTransform>().DOAnchorPosY(-667f, this.mAniMoveTime, false).SetEase(this.mAniEnterEase);
                this.tenSpeedBtn.transform.GetComponent<RectTransform>().DOAnchorPosX(290, this.mAniMoveTime, false).SetEase(this.mAniEnterEase);
                this.onClickBtn.transform.parent.GetComponent<RectTransform>().DOAnchorPosX(290, this.mAniMoveTime, false).SetEase(this.mAniEnterEase);
                this.OpenRedBtn.GetComponent<RectTransform>().DOAnchorPosX(-305.4f, this.mAniMoveTime, false).SetEase(this.mAniEnterEase);
            }
            this.mScrollView.GetComponent<RectTransform>().DOAnchorPosY(177.5f, this.mAniMoveTime, false).SetEase(this.mAniEnterEase);
            this.UpdataUI();
        }).AddTo(this);
    }
    /// <summary>
    /// Every tween here has zero duration, so the parts jump straight to their off-screen
    /// positions. The air-bubble canvas hidden by OnEnter is shown again.
    /// </summary>
    private void ExitAni()
    {
        if (Screen.height / TryParseExtension.IntToFloat(Screen.width) >= 2f)
        {
            this.mUpArea.GetComponent<RectTransform>().DOAnchorPosY(-340f, 0, false);
            RectTransform mTenSpeedPanelRect = this.tenSpeedBtn.transform.GetComponent<RectTransform>();
            mTenSpeedPanelRect.DOAnchorPosX(458, 0, false).SetEase(this.mAniEnterEase);
            mTenSpeedPanelRect.DOAnchorPosY(-454, 0, false);
            RectTransform onClickBtnParentRect = this.onClickBtn.transform.parent.GetComponent<RectTransform>();
            onClickBtnParentRect.DOAnchorPosX(458, 0, false).SetEase(this.mAniEnterEase);
            onClickBtnParentRect.DOAnchorPosY(-610, 0, false);
            RectTransform openRedBtnRect = this.OpenRedBtn.GetComponent<RectTransform>();
            openRedBtnRect.DOAnchorPosX(-451.2f, 0, false).SetEase(this.mAniEnterEase);
            openRedBtnRect.DOAnchorPosY(-432.2f, 0, false);
        }
        else
        {
            this.mUpArea.GetComponent<RectTransform>().DOAnchorPosY(-340f, 0, false);
            this.tenSpeedBtn.transform.GetComponent<RectTransform>().DOAnchorPosX(458f, 0, false);
            this.onClickBtn.transform.parent.GetComponent<RectTransform>().DOAnchorPosX(458f, 0, false);
            this.OpenRedBtn.GetComponent<RectTransform>().DOAnchorPosX(-451.2f, 0, false);
        }
        this.mScrollView.GetComponent<RectTransform>().DOAnchorPosY(-192f, 0, false);
        Singlton<MainGame>.Instance.IsShowAirbubbleCanvas(true);
    }

    public override void OnPause()
    {
        base.OnPause();
    }

    public override void OnSume()
    {
        base.OnSume();
    }

    /// <summary>
    /// lockNum 4 has no further tool. Once nowDebris reaches the target for lockNum, the finished
    /// tool's sprite is shown and the count resets to 0, dropping any excess. lockNum then
    /// advances. At lockNum 1, for example, 600 fragments show toolSprite[1] and set lockNum to 2
    /// with a target of 800. AddDebris saves right after calling this.
    /// </summary>
    public void JudgeDebris()
    {
        if (GameDataMgr.Simple.Data.lockNum == 4)
        {
            return;
        }
        if (GameDataMgr.Simple.Data.nowDebris >= BuildToolPanel.targetDebrisNum[GameDataMgr.Simple.Data.lockNum])
        {
            IDebug.Log("当前工具碎片已满");
            this.getToolPanel.gameObject.SetActive(true);
            this.getToolPanel.Find("proImage").GetComponent<Image>().sprite = this.toolSprite[GameDataMgr.Simple.Data.lockNum];
            this.getToolPanel.Find("proImage").GetComponent<Image>().SetNativeSize();
            GameDataMgr.Simple.Data.nowDebris = 0;
            GameDataMgr.Simple.Data.lockNum++;
            UmengDisMgr.Instance.CountOnPeoples("tool", (GameDataMgr.Simple.Data.lockNum - 1).ToString());
        }
    }

    public void UpDateToolUI()
    {
        // Each ToolItem under boxParent gets a back-reference to this panel and its child index as
        // the tool slot to display.
        for (int i = 0; i < this.boxParent.childCount; i++)
        {
            this.boxParent.GetChild(i).GetComponent<ToolItem>().toolPanel = this;
            this.boxParent.GetChild(i).GetComponent<ToolItem>().UpdateTool(i);
        }
        BuildScene.useBtn.Value = GameDataMgr.Simple.Data.WorkerOnceBricks - 1;
    }

    public void UpdataUI()
    {
        if (GameDataMgr.Simple.Data.lockNum < 4)
        {
            this.SchduleAni(0, GameDataMgr.Simple.Data.nowDebris, BuildToolPanel.targetDebrisNum[GameDataMgr.Simple.Data.lockNum]);
        }
        this.UpDateToolUI();
    }

    private void SchduleAni(int startValue, int endValue, int targetValue)
    {
        // The duration is the full-bar fraction in seconds. Counting 0 to 300 against a target of
        // 600 takes 0.5 seconds, and an end value of 0 takes none. The float cast keeps the
        // division from truncating to 0.
        float duration = (float)endValue / targetValue;

        // Tweens the captured startValue as an integer, so the text and fill update in whole
        // fragments. On completion, the reds tip is moved to match the final fill.
        DOTween.To(() => startValue, delegate (int x)
        {
            startValue = x;
        }, endValue, duration).SetEase(Ease.Linear).OnUpdate(delegate
        {
            this.debrisText.text = string.Format("{0}/{1}", startValue, targetValue);
            this.debriProgress.fillAmount = (float)startValue / targetValue;
        }).OnComplete(delegate
        {
            this.UpdateSchduleRedTipPos();
        });
    }

    /// <summary>
    /// Counts the bar up to the fragments now held from before the addedDebris just added, never
    /// from below zero. No target exists past lockNum 3, so the final tool's bar is not animated.
    /// </summary>
    private void SchduleAniAdded(int addedDebris)
    {
        // Counts the bar up to the fragments now held, starting from the count before the
        // addedDebris just added and never below zero. There is no target past lockNum 3, so the
        // final tool's bar is not animated.
        if (GameDataMgr.Simple.Data.lockNum < 4)
        {
            this.SchduleAni(Math.Max(0, GameDataMgr.Simple.Data.nowDebris - addedDebris), GameDataMgr.Simple.Data.nowDebris, BuildToolPanel.targetDebrisNum[GameDataMgr.Simple.Data.lockNum]);
        }
    }

    /// <summary>
    /// Fragments are credited before the flight starts, so data, coins and any unlock happen
    /// immediately and the flight is visual only. The sprite uses the lockNum from before
    /// AddDebris, while the start position uses orgirVt2 at the lockNum after any unlock.
    /// </summary>
    public void FlyTools()
    {
        this.tempTool.sprite = this.toolSprite[GameDataMgr.Simple.Data.lockNum];
        this.tempTool.SetNativeSize();
        this.tempTool.transform.localPosition = Vector3.zero;
        this.tempTool.gameObject.SetActive(true);
        int debris = BuildScene.changeSpeed ? 3 : 1;
        this.AddDebris(debris);
        this.tempTool.transform.localPosition = this.orgirVt2[GameDataMgr.Simple.Data.lockNum - 1];
        // The icon flies for 1 second to the bar's grandparent position. The bar then pulses by
        // 0.1 and back, and counts up by the fragments awarded.
        this.tempTool.transform.GetComponent<RectTransform>().DOAnchorPos(this.debriProgress.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition, 1f, false).OnComplete(delegate
        {
            this.debriProgress.transform.parent.DOBlendableScaleBy(Vector3.one * 0.1f, 0.1f).SetLoops(2, LoopType.Yoyo);
            this.tempTool.gameObject.SetActive(false);
            
            this.SchduleAniAdded(debris);
            Singlton<MainGame>.Instance.PlayEffect("effect_flyTool", this.debriProgress.transform.parent);
        });
    }

    public void AddDebris(int addvalue = 1)
    {
        AudioController.Play("BuildReward");

        GameDataMgr.Simple.Data.nowDebris += addvalue;

        // The GetDebriCoin amount is added once per call, whatever addvalue is. The coin animation
        // starts from orgirVt2 at the lockNum before JudgeDebris can advance it.
        Singlton<MainGame>.Instance.AddGameCoin(Singlton<GetDataMgr>.Instance.GetDebriCoin());
        Singlton<MainGame>.Instance.ShowCoinUIAni_BuildToolPanel(orgirVt2[GameDataMgr.Simple.Data.lockNum - 1], Singlton<GetDataMgr>.Instance.GetDebriCoin());
        this.JudgeDebris();
        GameDataMgr.Simple.SaveData();

        CheckRedsInfo();
    }
    
    private void CheckRedsInfo()
    {
        if (mRedCollect == null)
        {
            return;
        }
        mRedCollect.UpdateNowBuildDebris();

        // The reds button is shown with its count only while the collector reports remaining reds,
        // and is hidden otherwise.
        if (mRedCollect.GetRemainReds > 0)
        {
            this.RemainRedInfo.text = mRedCollect.GetRemainReds.ToString();
            this.OpenRedBtn.transform.ShowCanvasGroup();
        }
        else
        {
            this.OpenRedBtn.transform.HideCanvasGroup();
        }
    }

    public override void OnEnter(object data)
    {
        base.OnEnter(data);
    }

    /// <summary>
    /// Snaps the parts back off-screen for the next entry, clears the building-scene flag, switches
    /// to the clean scene and requests an interstitial ad.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        this.ExitAni();
        Singlton<MainGame>.Instance.IsEnteringBuildingScnese = false;
        Singlton<MainGame>.Instance.EnterCleanScense();
        GameAdControl.Instance.ShowIntAd("tool_dz_half_int", false);
    }

    #region 打造道具页面的碎片进度条和红包进度条

    /// <summary>
    /// Duration and ease for EnterAni's slide-in. ExitAni's snaps use zero duration instead.
    /// </summary>
    private float mAniMoveTime = .5f;
    private Ease mAniEnterEase = Ease.OutBounce;

    private void UpdateSchduleRedTipPos()
    {
        // Both RectTransforms are fetched on first use and reused afterwards.
        if (mScduleRedParent_Rect == null)
        {
            mScduleRedParent_Rect = this.RedSchdleTip.parent.GetComponent<RectTransform>();
        }
        if (mSchduleRed_Rect == null)
        {
            mSchduleRed_Rect = this.RedSchdleTip.GetComponent<RectTransform>();
        }

        float fillAmount = this.debriProgress.fillAmount;
        // The bar is measured from its left edge at minus half the parent width. The tip sits at
        // the next node ahead of the fill: fills below 0.4 use 0.4, fills up to 0.6 use 0.6, fills
        // up to 0.8 use 0.8, and the tip hides at 0.8. With a width of 400 and a fill of 0.5, the
        // tip goes to -200 + 400 * 0.6 = 40.
        float mStartPoint = -mScduleRedParent_Rect.sizeDelta.x * .5f;
        float mProgressWidth = mScduleRedParent_Rect.sizeDelta.x;

        float mTargetPos = 0;
        if (fillAmount >= mSchduleNode[3])
        {
            RedSchdleTip.HideCanvasGroup();
        }
        else
        {
            RedSchdleTip.ShowCanvasGroup();
            if (fillAmount >= mSchduleNode[2])
            {
                mTargetPos = mStartPoint + mProgressWidth * mSchduleNode[3];
            }
            else if (fillAmount >= mSchduleNode[1])
            {
                mTargetPos = mStartPoint + mProgressWidth * mSchduleNode[2];
            }
            else
            {
                mTargetPos = mStartPoint + mProgressWidth * mSchduleNode[1];
            }
        }

        // The tip only moves when its target changes. Its first move is the initial placement and
        // plays no effect. Later moves send a trail effect to the reds button. The skip flag lasts
        // for the panel's lifetime, not per entry.
        if (mSchduleRed_Rect.anchoredPosition.x != mTargetPos)
        {
            if (!isHadSkipFrist)
            {
                isHadSkipFrist = true;
            }
            else
            {
                PlayEffect();
            }
            mSchduleRed_Rect.anchoredPosition = new Vector2(mTargetPos, mSchduleRed_Rect.anchoredPosition.y);
        }
    }

    public void PlayEffect()
    {
        // Takes a pooled trail effect and flies it in 0.3 seconds along a CatmullRom path from the
        // tip to the reds button. The path bends through their midpoint, shifted randomly by up to
        // 0.3 on Y. The effect is recycled to the pool when the flight completes.
        MEffectInfo effect = EffectMgr.GetEffect("effect_hongbbaotuowei");
        Transform effectGo = effect.GetEffect();
        effectGo.position = this.RedSchdleTip.position;
        var mTargetPos = this.OpenRedBtn.transform.position;
        Vector3 mTempVt3 = (this.RedSchdleTip.position + this.OpenRedBtn.transform.position) * .5f + new Vector3(0, UnityEngine.Random.Range(-.3f, .3f), 0);
        effectGo.DOPath(new Vector3[] { this.RedSchdleTip.position, mTempVt3, this.OpenRedBtn.transform.position }, .3f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() => {
            effect.RecycleEffect(effectGo);
        });
    }
    #endregion

    /// <summary>
    /// The fragments needed to finish the tool at each lockNum. Only indices 1 to 3 are read,
    /// because every reader first rules out lockNum 4.
    /// </summary>
    public static int[] targetDebrisNum = new int[]
    {
        0,600,800,1000
    };
    private static float mSliderMoveTime = 1f;
    /// <summary>
    /// Start positions for the fly and coin animations, indexed by lockNum - 1.
    /// </summary>
    public Vector2[] orgirVt2;
    public Button closeBtn;
    public BuildScene buildScene;
    public Image debriProgress;
    public Text debrisText;
    public Sprite[] toolSprite;
    public Button tenSpeedBtn;
    public GameObject TenSpeedVideoIcon;
    public Image tempTool;
    public Transform uig1;
    public Transform uig2;
    /// <summary>
    /// Set for the whole 60-second boost, and blocks the click button's speed-up while it is set.
    /// </summary>
    private bool VideoSpeedIsActive;
    public Transform getToolPanel;
    public Button getToolButton;
    public Transform boxParent;
    /// <summary>
    /// Holds the running fill tween so the end-of-boost timer can kill it before resetting the
    /// fill.
    /// </summary>
    private DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions> mTenTotween;
    public static BuildToolPanel Instance { get; private set; }
    private Image mTenSpeedBtnBg;
    public Button onClickBtn;
    public Image ClickSpeedBg;
    public Transform BrackMask;
    public Transform DirPoint;
    public Transform PeopleIcon;
    public Transform PeopleDir;
    [Tooltip("后台自动增长的碎片提示")]
    public Text BackAddDerisDir;

    private Transform mUpArea;
    private Transform mScrollView;

    #region 打造道具页面的碎片进度条和红包进度条
    // 道具红包页面碎片进度条上的红包提示
    public Transform RedSchdleTip;
    public UnityEngine.UI.Button OpenRedBtn;
    public UnityEngine.UI.Text RemainRedInfo;

    // 红包依赖碎片的节点百分比
    float[] mSchduleNode = new float[] { .2f, .4f, .6f, .8f };
    private RectTransform mScduleRedParent_Rect;
    private RectTransform mSchduleRed_Rect;
    private bool isHadSkipFrist;

    // 打造红包的收集
    private BuildToolRedCollector mRedCollect;

    /// <summary>
    /// The key the reds collector is created with in Start.
    /// </summary>
    public const string BuildToolRedCollectorKey = "BuildTools_Collect";
    #endregion
}
