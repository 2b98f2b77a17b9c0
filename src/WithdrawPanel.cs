/*
 * Drives the withdraw screen built from the stage and common buttons in WithdrawPanel_Setting.
 * Clicking a button sets ClickBtn, and its subscription restyles all buttons through UpdateUI;
 * stage clicks also fill the condition rows through UpdateConditionUI. The two withdraw buttons
 * run WithdrawClickLogic. For common amounts it opens a condition or result panel; for stages it
 * checks lock, balance, remaining count and conditions before sending a payout request.
 * GetLockIndex finds the lowest stage with withdrawals left, and InitDefaultChange selects it by
 * invoking that button's click. Start does this once, and OnEnter repeats it on later visits.
 */
using Assets.CydaVex.Scripts.UI.UIWithdrawLog;
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class WithdrawPanel : BasePanel
{
    public Button CloseBtn;
    [Header("当前余额")]
    public Text NowRemainSum;
    [Header("进度显示")]
    public Image SliderValue;
    [Header("进度文本")]
    public Text SliderText;
    [Header("提现按钮")]
    public Button WithdrawBtn;
    public Button WithdrawBtn2;
    [Header("条件区域")]
    public Transform ConditionArea;
    [Header("图片背景UI")]
    public Sprite[] ButtonbgSprites;
    [Header("提现记录")]
    public Button HistoryBtn;

    #region Private Field

    /// <summary>
    /// Read in MAwake; every loop in Start and the lookups in UpdateUI depend on it.
    /// </summary>
    private WithdrawPanel_Setting mSettingInfo;
    private WithdrawPanel_Data mWithdrawData;
    /// <summary>
    /// Current selection. A ReactiveProperty notifies only when the value changes, so clicking the
    /// already selected button does not rerun UpdateUI.
    /// </summary>
    private ReactiveProperty<Button> ClickBtn = new ReactiveProperty<Button>();
    /// <summary>
    /// 当前金额
    /// </summary>
    private float mNowRemainSum;
    /// <summary>
    /// Set at the end of Start, so OnEnter only reselects the default stage once Start has attached
    /// the listeners that the invoked click needs.
    /// </summary>
    private bool mHadShow = false;
    #endregion

    protected override void MAwake()
    {
        base.MAwake();
        this.mSettingInfo = this.GetComponent<WithdrawPanel_Setting>();
        this.mWithdrawData = Singlton<WithdrawPanel_Data>.Instance;
    }

    public override void OnEnter()
    {
        // Closes the condition list left from an earlier visit and recycles its rows.
        mPanelSkip.OnExit();
        base.OnEnter();
        UmengDisMgr.Instance.CountOnNumber("withdraw", null);
        if (mHadShow)
        {
            InitDefaultChange();
        }

        GameAdControl.Instance.ShowBanner("banner");

        // The saved flag is set and saved before the guide appears, so the guide shows at most
        // once for this saved data.
        if (Singlton<MainGame>.Instance.IsShowWithdrawGuide && !GameDataMgr.Simple.Data.IsShowedWithdrawGuide)
        {
            UmengDisMgr.Instance.CountOnPeoples("first_guide","提现引导2_点击提现");
            GameDataMgr.Simple.Data.IsShowedWithdrawGuide = true;
            GameDataMgr.Simple.SaveData();
            GuideModelV1 mGuide = new GuideModelV1(UIPanelManager.Instance.mUIFrameCanvas);
            mGuide.ShowGuidePoint(GuideModelV1.DirPointType.Down_Right, this.WithdrawBtn.transform.position + new Vector3(0.7f, -0.13f), WithdrawBtn.transform);
            bool isClick = false;
            // This listener stays on WithdrawBtn after the guide is destroyed; isClick makes every
            // later click a no-op here.
            WithdrawBtn.onClick.AddListener(() =>
            {
                if (!isClick)
                {
                    isClick = true;
                    mGuide.HideGuidePoint();
                    mGuide.Destroy();
                }
            });
        }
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
        GameAdControl.Instance.ShowIntAd("tx_half_int", false);
    }

    void Start()
    {
        // AddTo(this) disposes the subscription with this component.
        ClickBtn.Subscribe((Button value) =>
        {
            this.UpdateUI(value);
        }).AddTo(this);
        foreach (var item in mSettingInfo.mDic_CommonUI)
        {
            item.Key.ButtonAddListener(() =>
            {
                // Common buttons have no stage conditions, so the condition rows are hidden before
                // the selection changes.
                this.UpdateConditionUI(null);
                this.ClickBtn.Value = item.Key;
            });
        }
        foreach (var item in mSettingInfo.mDic_StageUI)
        {
            item.Key.ButtonAddListener(() =>
            {
                // A visible LockIcon is the lock state UpdateUI sets. A locked stage still becomes
                // the selection, because the assignment below runs in both branches.
                if (UIExtension.IsShowCanvasGroup(mSettingInfo.GetStageUI(item.Key).LockIcon))
                {
                    ShowPublicTip.Instance.Show("请先完成上一阶段提现");
                    UpdateConditionUI(null);
                }
                else
                {
                    foreach (var mStage in mSettingInfo.mDic_StageUI)
                    {
                        if (mStage.Key == item.Key)
                        {
                            WithdrawPanel_Setting.StageWithdraw mInfo = mSettingInfo.GetStageWithdraw(item.Key);
                            string key = this.mWithdrawData.GetWithdrawKey(mInfo.WithdrawValue);
                            UpdateConditionUI(key);
                        }
                    }
                    // If the same button were also a common button, this clears the rows just
                    // filled above.
                    foreach (var mCommon in mSettingInfo.mDic_CommonUI)
                    {
                        if (mCommon.Key == item.Key)
                        {
                            UpdateConditionUI(null);
                        }
                    }
                }
                this.ClickBtn.Value = item.Key;
            });
        }
        CloseBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        WithdrawBtn.ButtonAddListener(this.WithdrawClickLogic);
        WithdrawBtn2.ButtonAddListener(this.WithdrawClickLogic);
        // Runs after the stage listeners exist, because it selects the default stage by invoking a
        // button click.
        this.InitDefaultChange();
        // Subscribing emits the current value at once, so mNowRemainSum and the label are set
        // right away; 12.5 shows as "12.50元".
        Singlton<MainGame>.Instance.HaveRmb.Subscribe((float value) =>
        {
            this.mNowRemainSum = value;
            this.NowRemainSum.text = string.Format("{0}元", value.ToString("0.00"));
        }).AddTo(this);
        mHadShow = true;
        ListenRedSchduleValue();

        HistoryBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PushPanel(PanelType.GameWithdrawLogPanel, false);
        });
    }
    /// <summary>
    /// Set true when the condition panel is closed through its video button. The subscription in
    /// WithdrawClickLogic then reopens the panel and sets it back to false, so the next true is a
    /// change again.
    /// </summary>
    private ReactiveProperty<bool> isVideoClosePublickDirPublick = new ReactiveProperty<bool> (false);
    /// <summary>
    /// Only the latest subscription is kept; it is disposed before a new one so an earlier one
    /// cannot reopen a second panel.
    /// </summary>
    private System.IDisposable mObser;
    [SerializeField]
    public UIPanel_WithdrawConditionSkip mPanelSkip;
    /// <summary>
    /// Reused between calls; UpdateConditionUI clears its dictionary before refilling it.
    /// </summary>
    private UIPanel_WithdrawConditionSkip.Data mConditionData = new UIPanel_WithdrawConditionSkip.Data();
    private void WithdrawClickLogic()
    {
        Button mValue = this.ClickBtn.Value;
        if (mValue == null)
        {
            return;
        }
        // Common withdrawals branch on an exact float match against 100, 150 or 200; any other
        // amount does nothing after the balance check.
        if (this.mSettingInfo.mDic_CommonUI.ContainsKey(mValue))
        {
            var mCommonWithdraw = mSettingInfo.GetCommonWithraw(mValue);
            if (this.mNowRemainSum < mCommonWithdraw.WithdrawValue)
            {
                ShowPublicTip.Instance.Show("余额不足");
                return;
            }
            var mGameWithdrawValue = mCommonWithdraw.WithdrawValue;
            if (100f.Equals(mGameWithdrawValue))
            {
                Withdraw_CommonData.Withdraw_CommonData_100 mCommondata = new Withdraw_CommonData.Withdraw_CommonData_100(100);
                // When GetDir returns a list, it is shown with a video button. When it returns
                // null, the result panel is pushed and the key is recorded through WithdrawSucc.
                if (mCommondata.GetDir() != null)
                {
                    PublickDirPanel.Data mdata = new PublickDirPanel.Data("提现条件", "完成以下任务即可提现", mCommondata.GetDir(),
                            PublickDirPanel.ClickBtnType.VideoBtn, (PublickDirPanel.ClickBtnType clickType) =>
                            {
                                if (clickType == PublickDirPanel.ClickBtnType.VideoBtn)
                                {
                                    IDebug.LogWarning("接入视频");
                                    // After the rewarded ad reports back, the panel is popped and
                                    // the flag raised. The subscription below then waits 0.2 s,
                                    // refreshes Dirs from GetDir and pushes the panel again.
                                    GameAdControl.Instance.ShowRwAd("cash100_video", new AndroidControl.Callback(() =>
                                    {
                                        UIPanelManager.Instance.PopPanel();
                                        isVideoClosePublickDirPublick.Value = true;
                                    }));
                                }
                            });
                    UIPanelManager.Instance.PushPanel(PanelType.PublickDirPanel, false, mdata);
                    if (mObser != null)
                    {
                        mObser.Dispose();
                    }
                    // The first value emitted on subscribing is the current false, which the check
                    // below ignores.
                    mObser = isVideoClosePublickDirPublick.Subscribe((bool value) =>
                    {
                        if (value == true)
                        {
                            Observable.Timer(TimeSpan.FromSeconds(0.2f)).Subscribe((_) =>
                            {
                                mdata.Dirs = mCommondata.GetDir();
                                UIPanelManager.Instance.PushPanel(PanelType.PublickDirPanel, false, mdata);
                                isVideoClosePublickDirPublick.Value = false;
                            }).AddTo(this);
                        }
                    }).AddTo(this);
                    return;
                }
                PublickDirPanel.Data mdata3 = new PublickDirPanel.Data("提现条件", "",
                        new string[] { null, "恭喜您，提现成功！", "将在7个工作日内登记处理。若有疑问，请联系客服QQ:10000000。" },
                        PublickDirPanel.ClickBtnType.No, null);
                UIPanelManager.Instance.PushPanel(PanelType.PublickDirPanel, false, mdata3);
                var mkey = this.mWithdrawData.GetCommonWithdrawKey(mCommonWithdraw.WithdrawValue);
                this.mWithdrawData.WithdrawSucc(mkey);
            }
            else if (150f.Equals(mGameWithdrawValue))
            {
                // The 150 amount requires every condition of the 100 amount to be complete first.
                if (!new Withdraw_CommonData.Withdraw_CommonData_100(100).mData.IsCompletAll)
                {
                    ShowPublicTip.Instance.Show("请先完成上一阶段提现");
                    return;
                }
                Withdraw_CommonData.Withdraw_CommonData_100 mCommondata_150 = new Withdraw_CommonData.Withdraw_CommonData_100(150);
                if (mCommondata_150.GetDir() != null)
                {
                    PublickDirPanel.Data mdata = new PublickDirPanel.Data("提现条件", "完成以下任务即可提现", mCommondata_150.GetDir(),
                        PublickDirPanel.ClickBtnType.VideoBtn, (PublickDirPanel.ClickBtnType clickType) =>
                        {
                            // The video button here shows no ad; it closes the panel and raises
                            // the flag straight away.
                            if (clickType == PublickDirPanel.ClickBtnType.VideoBtn)
                            {
                                IDebug.LogWarning("接入视频");
                                UIPanelManager.Instance.PopPanel();
                                isVideoClosePublickDirPublick.Value = true;
                            }
                        });
                    UIPanelManager.Instance.PushPanel(PanelType.PublickDirPanel, false, mdata);
                    if (mObser != null)
                    {
                        mObser.Dispose();
                    }
                    mObser = isVideoClosePublickDirPublick.Subscribe((bool value) =>
                    {
                        if (value == true)
                        {
                            Observable.Timer(TimeSpan.FromSeconds(0.2f)).Subscribe((_) =>
                            {
                                mdata.Dirs = mCommondata_150.GetDir();
                                UIPanelManager.Instance.PushPanel(PanelType.PublickDirPanel, false, mdata);
                                isVideoClosePublickDirPublick.Value = false;
                            }).AddTo(this);
                        }
                    }).AddTo(this);
                    return;
                }
                PublickDirPanel.Data mdata3 = new PublickDirPanel.Data("提现条件", "",
                        new string[] { null, "恭喜您，提现成功！", "将在7个工作日内登记处理。若有疑问，请联系客服QQ:10000000。" },
                        PublickDirPanel.ClickBtnType.No, null);
                UIPanelManager.Instance.PushPanel(PanelType.PublickDirPanel, false, mdata3);
                var mkey = this.mWithdrawData.GetCommonWithdrawKey(mCommonWithdraw.WithdrawValue);
                this.mWithdrawData.WithdrawSucc(mkey);
            }
            else if(200f.Equals(mGameWithdrawValue))
            {
                ShowPublicTip.Instance.Show("请先完成上一阶段提现");
            }
            return;
        }
        // Stage checks run in order: lock, balance, remaining count and conditions. The first one
        // that fails shows its tip and stops.
        if (UIExtension.IsShowCanvasGroup(mSettingInfo.GetStageUI(mValue).LockIcon))
        {
            ShowPublicTip.Instance.Show("请先完成上一阶段提现");
            return;
        }
        WithdrawPanel_Setting.StageWithdraw btninfo = this.mSettingInfo.GetStageWithdraw(mValue);
        if (this.mNowRemainSum < btninfo.WithdrawValue)
        {
            ShowPublicTip.Instance.Show("余额不足");
            return;
        }
        // Remains is looked up by amount; below 1 means this stage has no withdrawals left.
        if (this.mWithdrawData.Remains(btninfo.WithdrawValue) < 1)
        {
            ShowPublicTip.Instance.Show("提现次数已耗尽");
            return;
        }
        var mkeyValue = this.mWithdrawData.GetWithdrawKey(btninfo.WithdrawValue);
        if (!Singlton<Withdraw_StageData>.Instance.GetStageCondition(mkeyValue).IsCompleteCondition())
        {
            ShowPublicTip.Instance.Show("提现条件未满足");
            return;
        }
        // The request is asynchronous; both callbacks run later, and a false pushState changes
        // nothing.
        WechatInfo.WeixinTixian(mkeyValue, (bool pushState) =>
        {
            if (pushState)
            {
                IDebug.Log("提现成功:" + btninfo.WithdrawValue + ":" + mkeyValue);
                this.mWithdrawData.WithdrawSucc(mkeyValue);
                UmengDisMgr.Instance.CountOnPeoples("withdraw_suc", mkeyValue);
                // The negative amount reduces the balance; a 0.3 withdrawal lowers HaveRmb by 0.3,
                // which updates the label through the subscription in Start.
                Singlton<MainGame>.Instance.UpdateGameRmb(-btninfo.WithdrawValue);
                // The remaining count changed, so the lowest stage with withdrawals left is
                // selected again.
                this.InitDefaultChange();
                WithdrawSuccessPanel.ShowValue = btninfo.WithdrawValue;
                UIPanelManager.Instance.PushPanel(PanelType.WithdrawSuccessPanel, false);
                // Resets red progress; ListenRedSchduleValue animates the fill back to zero.
                Singlton<Withdraw_RedSchduleMgr>.Instance.NowRedSchdule.Value = 0f;
                WithdrawLogData.AddInfo(GameTime.GameClock.NowTime, btninfo.WithdrawValue);
            }
        }, (WeXin.ErrorCode error) =>
        {
            // Per the tips below, 209 and 402 mean the payout already exists. Unless this key is
            // already recorded here, the same bookkeeping as a success runs, without the success
            // panel or a log entry.
            if ((error.Code == 209 || error.Code == 402) && !this.mWithdrawData.IsHadWithraw(mkeyValue))
            {
                this.mWithdrawData.WithdrawSucc(mkeyValue);
                UmengDisMgr.Instance.CountOnPeoples("withdraw_suc", mkeyValue);
                Singlton<MainGame>.Instance.UpdateGameRmb(-btninfo.WithdrawValue);
                this.InitDefaultChange();
                Singlton<Withdraw_RedSchduleMgr>.Instance.NowRedSchdule.Value = 0f;
            }
            // Runs after the bookkeeping above, so codes 209 and 402 still show their tip.
            switch (error.Code)
            {
                case 209:
                    ShowPublicTip.Instance.Show("您已经在其他设备提现过了");
                    break;
                case 402:
                    ShowPublicTip.Instance.Show("提现失败:重复提现");
                    break;
                case 214:
                    ShowPublicTip.Instance.Show("请求太频繁");
                    break;
                default:
                    ShowPublicTip.Instance.Show("异常:" + error.Code + ":" + error.Info);
                    break;
            }
        });
    }

    /// <summary>
    /// 更新阶段UI部分
    /// </summary>
    /// <param name="mbtn"></param>
    private void UpdateUI(Button mbtn)
    {
        if (mbtn == null)
        {
            return;
        }
        // Stages at or below this index count as unlocked.
        int mLockIndex = this.GetLockIndex();//当前解锁id
        foreach (var item in mSettingInfo.mDic_StageUI)
        {
            if (item.Key == mbtn)
            {
                WithdrawPanel_Setting.StageWithdraw mInfo = this.mSettingInfo.GetStageWithdraw(item.Key);
                // The selected stage is restyled only if unlocked. With no withdrawals left it is
                // disabled and its count hidden; otherwise it shows the count and the highlight
                // sprite.
                if (mInfo.Index <= mLockIndex)
                {
                    var remains = this.mWithdrawData.Remains(mInfo.WithdrawValue);
                    if (remains == 0)
                    {
                        UIExtension.HideCanvasGroup(item.Value.RemainTrans);
                        item.Key.interactable = false;
                    }
                    else
                    {
                        item.Value.Remains.text = string.Format("剩余{0}次", remains);
                        // ButtonbgSprites needs at least two entries: index 1 is the highlight and
                        // index 0 the normal background.
                        item.Value.BtnBg.sprite = this.ButtonbgSprites[1];
                        UIExtension.ShowCanvasGroup(item.Value.RemainTrans);
                    }
                    UIExtension.HideCanvasGroup(item.Value.LockIcon);
                }
            }
            else
            {
                WithdrawPanel_Setting.StageWithdraw mInfo = this.mSettingInfo.GetStageWithdraw(item.Key);
                // Other stages above the lock index get their LockIcon, which the click handlers
                // and WithdrawClickLogic read as locked.
                if (mInfo.Index > mLockIndex)
                {
                    UIExtension.ShowCanvasGroup(item.Value.LockIcon);
                }
                item.Value.BtnBg.sprite = this.ButtonbgSprites[0];
                UIExtension.HideCanvasGroup(item.Value.RemainTrans);

                if (this.mWithdrawData.Remains(mInfo.WithdrawValue) == 0)
                {
                    UIExtension.HideCanvasGroup(item.Value.RemainTrans);
                    item.Key.interactable = false;
                }
            }
        }
        foreach (var item in mSettingInfo.mDic_CommonUI)
        {
            var mInfo = mSettingInfo.GetCommonWithraw(item.Key);
            var mkey = this.mWithdrawData.GetCommonWithdrawKey(mInfo.WithdrawValue);
            // A common amount already withdrawn stays disabled; the others are highlighted only
            // while selected.
            if (this.mWithdrawData.IsHadWithraw(mkey))
            {
                item.Key.interactable = false;
                item.Value.BtnBg.sprite = this.ButtonbgSprites[0];
            }
            else
            {
                if (item.Key == mbtn)
                {
                    item.Value.BtnBg.sprite = this.ButtonbgSprites[1];
                }
                else
                {
                    item.Value.BtnBg.sprite = this.ButtonbgSprites[0];
                }
            }
        }
    }

    /// <summary>
    /// 更新条件UI
    /// </summary>
    /// <param name="withdrawkey"></param>
    private void UpdateConditionUI(string withdrawkey)
    {
        // A null key hides every condition row.
        if (withdrawkey == null)
        {
            for (int i = 0; i < this.ConditionArea.childCount; i++)
            {
                this.ConditionArea.GetChild(i).gameObject.SetActive(false);
            }
            return;
        }
        // Condition infos fill the ConditionArea children by index. Extra children are hidden, and
        // infos beyond the child count get no row.
        var mConditionInfos = Singlton<Withdraw_StageData>.Instance.GetStageCondition(withdrawkey).GetAllStageConditionInfo();
        var mConditionTotalNum = ConditionArea.childCount;
        int mNow = 0;
        int mTarget = 0;
        // Dictionary Add throws on a repeated text; each text includes the row number i+1, so rows
        // from one call differ.
        mConditionData.Dic_dirInfo.Clear();

        for (int i = 0; i < mConditionTotalNum; i++)
        {
            if (mConditionInfos != null && i < mConditionInfos.Count)
            {
                var trans = this.ConditionArea.GetChild(i);
                trans.gameObject.SetActive(true);
                var conditioninfo = mConditionInfos[i];
                switch (conditioninfo.Type)
                {
                    // A None condition activates its row but leaves whatever text it last had.
                    case Withdraw_StageData.StageContidionType.None:
                        {
                            break;
                        }
                    case Withdraw_StageData.StageContidionType.PlayerLevel://等级
                        {
                            string mstr = string.Format("{2}.玩家等级达到{1}级  {0}/{1}", conditioninfo.Now, conditioninfo.Target,i+1);
                            trans.GetComponent<Text>().text = mstr;
                            mTarget += conditioninfo.Target;
                            mNow += (conditioninfo.Now > conditioninfo.Target ? conditioninfo.Target : conditioninfo.Now);

                            // IsCanClick stays true while the condition is unmet, so the list only
                            // offers a jump button for unfinished conditions.
                            mConditionData.Dic_dirInfo.Add(mstr, new UIPanel_WithdrawConditionSkip.BtnData(conditioninfo.Now < conditioninfo.Target, () =>
                            {
                                mPanelSkip.OnExit();
                                UIPanelManager.Instance.PopPanel();
                            }));
                            break;
                        }
                    case Withdraw_StageData.StageContidionType.Ornamental://装饰物
                        {
                            string mstr = string.Format("{2}.领取{1}个装饰物  {0}/{1}", conditioninfo.Now, conditioninfo.Target, i + 1);
                            trans.GetComponent<Text>().text = mstr;
                            mNow += (conditioninfo.Now > conditioninfo.Target ? conditioninfo.Target : conditioninfo.Now);
                            mTarget += conditioninfo.Target;
                            mConditionData.Dic_dirInfo.Add(mstr, new UIPanel_WithdrawConditionSkip.BtnData(conditioninfo.Now < conditioninfo.Target, () =>
                            {
                                mPanelSkip.OnExit();
                                UIPanelManager.Instance.PopPanel();
                                UIPanelManager.Instance.PushPanel(PanelType.OrnamentPanel, false);
                            }));
                            break;
                        }
                    case Withdraw_StageData.StageContidionType.CompleteBuilding://完成建筑
                        {
                            // For this type, Target holds the building index. Now is forced to 1
                            // once that building is complete, and the text always shows a target
                            // of 1.
                            int mIndex = conditioninfo.Target;
                            if (GameDataMgr.Complex.Data.mDic_BuildingIsComplete.TryGet(mIndex))
                            {
                                conditioninfo.Now = 1;
                            }
                            string mstr = string.Format("{2}.完成建筑\"{3}\"  {0}/{1}", conditioninfo.Now, 1, i + 1,conditioninfo.Dir);
                            trans.GetComponent<Text>().text = mstr;
                            mNow = conditioninfo.Now;
                            mTarget = 1;
                            mConditionData.Dic_dirInfo.Add(mstr, new UIPanel_WithdrawConditionSkip.BtnData(conditioninfo.Now < 1, () =>
                            {
                                mPanelSkip.OnExit();
                                UIPanelManager.Instance.PopPanel();
                            }));
                            break;
                        }
                    case Withdraw_StageData.StageContidionType.BuyWorkers://工人
                        {
                            // The worker count is read live from saved data rather than from
                            // conditioninfo.Now.
                            string mstr = string.Format("{2}.购买{1}个工人 {0}/{1}", GameDataMgr.Simple.Data.HaveWorkers, conditioninfo.Target, i + 1);
                            trans.GetComponent<Text>().text = mstr;
                            mNow += (GameDataMgr.Simple.Data.HaveWorkers > conditioninfo.Target ? conditioninfo.Target : GameDataMgr.Simple.Data.HaveWorkers);
                            mTarget += conditioninfo.Target;
                            mConditionData.Dic_dirInfo.Add(mstr, new UIPanel_WithdrawConditionSkip.BtnData(GameDataMgr.Simple.Data.HaveWorkers < conditioninfo.Target, () =>
                            {
                                mPanelSkip.OnExit();
                                UIPanelManager.Instance.PopPanel();
                            }));
                            break;
                        }
                    case Withdraw_StageData.StageContidionType.RedSchdule://红包
                        {
                            // This type sets no row text and adds no entry to the condition list.
                            mNow = (int)(Singlton<Withdraw_RedSchduleMgr>.Instance.GetRedSchdule(Singlton<Withdraw_RedSchduleMgr>.Instance.GetNowWithrawKey) * 100);
                            mTarget += 100;
                            break;
                        }
                }
            }
            else
            {
                this.ConditionArea.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    public void ListenRedSchduleValue()
    {
        // Subscribing emits the current value at once. Each value tweens the fill over 0.5 s, and
        // the label follows fillAmount, so 0.456 shows "45.60%".
        Singlton<Withdraw_RedSchduleMgr>.Instance.NowRedSchdule.Subscribe((value) =>
        {
            IDebug.Log("当前红包进度值:" + value);
            this.SliderValue.DOFillAmount(value, 0.5f).SetEase(Ease.Linear).
            OnUpdate(() =>
            {
                this.SliderText.text = string.Format("{0}%", (SliderValue.fillAmount * 100).ToString("0.00"));
            });
        }).AddTo(this);
    }

    /// <summary>
    /// 初始化解锁状态
    /// </summary>
    private void InitDefaultChange()
    {
        // Clearing first ensures the click below notifies UpdateUI even when the same stage is
        // selected again.
        this.ClickBtn.Value = null;
        int mLockIndex = this.GetLockIndex();
        foreach (var item in mSettingInfo.mDic_StageInfo)
        {
            // If no stage has exactly this index, nothing is selected and ClickBtn stays null.
            if (item.Value.Index == mLockIndex)
            {
                item.Key.onClick.Invoke();
                return;
            }
        }
    }
    /// <summary>
    /// 获取当前解锁id
    /// </summary>
    /// <returns></returns>
    private int GetLockIndex()
    {
        // 10 marks that no stage with withdrawals left was found yet. For stages 1, 2 and 3 with
        // 0, 2 and 1 left, the result is 2.
        int mMinIndex = 10;
        foreach (var item in mSettingInfo.mDic_StageInfo)
        {
            var btn =item.Key;
            var mInfo = this.mSettingInfo.GetStageWithdraw(btn);
            var mIndex = mInfo.Index;
            if (mWithdrawData.Remains(mInfo.WithdrawValue) > 0)
            {
                if (mMinIndex > mIndex)
                {
                    mMinIndex = mIndex;
                }
            }
        }
        IDebug.Log("解锁选项:" + mMinIndex);
        // With every stage exhausted, the highest index is returned instead; in the example with
        // all counts at 0, that is 3.
        if (mMinIndex == 10)
        {
            var mMaxIndex = 0;
            foreach (var item in this.mSettingInfo.mDic_StageInfo)
            {
                var mInfo = item.Value;
                var mIndex = mInfo.Index;
                if (mIndex > mMaxIndex)
                {
                    mMaxIndex = mIndex;
                }
            }
            mMinIndex = mMaxIndex;
        }
        return mMinIndex;
    }
}
