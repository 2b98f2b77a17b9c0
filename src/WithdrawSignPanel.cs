/*
 * Shows the check-in payout screen. On the first show it creates one row per payout milestone from
 * a template; later shows only refresh those rows, each taking one state from the manager's data:
 * claimed, ready to claim, running or locked. Claiming calls WeixinTixian with the milestone key.
 * On success the manager marks the milestone, the row redraws as claimed, and the success panel is
 * pushed with the amount. Each show also displays the open daily task and its progress, which the
 * skip button uses to route the player, and it replays a staggered slide-in of the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.CydaVex.Scripts.UI.UIWithdrawLog;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 派发打卡面板
/// </summary>
public class WithdrawSignPanel :BasePanel
{
    [Header("连续打卡几天")]
    public Text InfoText;
    [Header("任务描述")]
    public Text TaskDir;
    [Header("任务完成状态")]
    public Text TaskShcduleInfo;
    [Header("子对象")]
    public Transform mItem;
    [Header("关闭按钮")]
    public Button CloseBtn;
    [Header("Content")]
    public RectTransform MContent;
    [Header("跳转按钮")]
    public Button SkipBtn;

    /// <summary>
    /// Holds the open daily task shown at the top; UpdateUI sets it and the skip button reads it.
    /// </summary>
    private WithdrawSignDataMgr.Info mEampInfo;


    /// <summary>
    /// Rows are created only once, and every later show takes the refresh path instead.
    /// </summary>
    private bool mUIIsInit;

    private void Start()
    {
        CloseBtn.ButtonAddListener(delegate
        {
            UIPanelManager.Instance.PopPanel();
        });

        SkipBtn.ButtonAddListener(delegate
        {
            if (mEampInfo == null)
            {
                return;
            }

            // Only the lucky wheel task opens another panel; every other type simply closes this
            // one.
            switch (mEampInfo.mType)
            {
                case WithdrawSignDataMgr.Type.LuckTabble:
                    UIPanelManager.Instance.PushPanel(PanelType.LottryPanel);
                    break;               
                case WithdrawSignDataMgr.Type.AirbubbleRed:
                    UIPanelManager.Instance.PopPanel();
                    break;                
                case WithdrawSignDataMgr.Type.WorkerLv:
                    UIPanelManager.Instance.PopPanel();
                    break;                
                case WithdrawSignDataMgr.Type.EarnLv:
                    UIPanelManager.Instance.PopPanel();
                    break;                
                case WithdrawSignDataMgr.Type.SpeedLv:
                    UIPanelManager.Instance.PopPanel();
                    break;                
                default:
                    UIPanelManager.Instance.PopPanel();
                    break;
            }
        });
    }

    /// <summary>
    /// Maps each milestone Info object to its row; UIInit fills it once, and UpdateUI refreshes
    /// every pair afterwards.
    /// </summary>
    private Dictionary<WithdrawSignDataMgr.Info, WithdrawSignItem> mDic_info_item = new Dictionary<WithdrawSignDataMgr.Info, WithdrawSignItem>(15);
    private void UIInit()
    {
        // Rows of already claimed milestones are collected during the loop and moved to the end
        // after it.
        mlist_setlastlibing.Clear();
        var mlist_lottry = WithdrawSignDataMgr.Instance.GetAllWithdrawInfo();
        for (int i = 0; i < mlist_lottry.Count; i++)
        {
            var mconfig = mlist_lottry[i];
            WithdrawSignItem mItemShow = null;
            // The template row becomes the first milestone's row, and the others are copies under
            // the same parent, so rows start in milestone order.
            if (i == 0)
            {
                mItemShow = mItem.GetComponent<WithdrawSignItem>();
            }
            else
            {
                mItemShow = UnityEngine.Object.Instantiate(mItem, mItem.parent, false).GetComponent<WithdrawSignItem>();
            }
            UpdateItemUI(mItemShow, mconfig);
            // Keyed by Info reference, which relies on GetAllWithdrawInfo returning the same
            // cached objects on every call.
            mDic_info_item.Add(mconfig, mItemShow);

            //已经提现过的放到最后去
            if (mconfig.IsWithdrawed)
            {
                mlist_setlastlibing.Add(mItemShow.transform);
            }
        }

        mUIIsInit = true;
        foreach (var item in mlist_setlastlibing)
        {
            item.SetAsLastSibling();
        }
        mlist_setlastlibing.Clear();
    }
    private void UpdateItemUI(WithdrawSignItem mWithdrawSingItem, WithdrawSignDataMgr.Info minfo)
    {
        // The finished-day count below is NowDaysIndex minus one until today's task is done: index
        // 4 with today unfinished gives 3.
        var nowindex = WithdrawSignDataMgr.Instance.NowDaysIndex;
        
        //已经提现了
        if (minfo.IsWithdrawed)
        {
            // Claimed rows are moved to the end of the list on every redraw.
            mWithdrawSingItem.transform.SetAsLastSibling();
            mWithdrawSingItem.SetPanelInfo(WithdrawSignItem.State.Close, minfo.Dir, 1, minfo.targetValue + "/" + minfo.targetValue, minfo.WithdrawValue,null);            
        }
        //还没有提现
        else
        {
            //如果已经完成了
            if (minfo.nowValue == minfo.targetValue)
            {
                // Captured for the click handler; it is null for milestones built without a key.
                string withdarwkey = minfo.WithdrawKey;
                // The dktx_arrive count is sent every time a reached milestone is drawn, which
                // includes each refresh.
                UmengDisMgr.Instance.CountOnPeoples("dktx_arrive", withdarwkey);
                mWithdrawSingItem.SetPanelInfo(WithdrawSignItem.State.Complete, minfo.Dir, 1, minfo.nowValue + "/" + minfo.targetValue, minfo.WithdrawValue,
                    delegate
                    {
                        // Without a key, no payout request is sent and only a tip appears.
                        if(string.IsNullOrEmpty(withdarwkey))
                        {
                            ShowPublicTip.Instance.Show("服务器异常,请稍后再试");
                            return;
                        }
                        WechatInfo.WeixinTixian(withdarwkey,
                                delegate (bool pushState)
                                {
                                    // The order matters here. The manager is marked first so that
                                    // the UpdateItemUI call redraws this row as claimed, and
                                    // ShowValue is set before the push so that the success panel's
                                    // OnEnter reads the amount.
                                    if (pushState)
                                    {
                                        WithdrawSignDataMgr.Instance.CompleteWithdraw(minfo.ID);
                                        UpdateItemUI(mWithdrawSingItem, minfo);
                                        WithdrawSuccessPanel.ShowValue = minfo.WithdrawValue;
                                        UIPanelManager.Instance.PushPanel(PanelType.WithdrawSuccessPanel);
                                        WithdrawLogData.AddInfo(GameTime.GameClock.NowTime, minfo.WithdrawValue);
                                        UmengDisMgr.Instance.CountOnPeoples("dktx_get", withdarwkey);
                                    }
                                },
                                delegate (WeXin.ErrorCode errcode)
                                {
                                    // Three known codes get their own tip; any other code shows
                                    // the code itself together with its info text.
                                    switch (errcode.Code)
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
                                            ShowPublicTip.Instance.Show("异常:" + errcode.Code + ":" + errcode.Info);
                                            break;
                                    }
                                }
                        );

                    });
            }
            //因为数据异常 还没有完成 但是实际上不是第一天 就是这个意思
            else if(minfo.targetValue <= (WithdrawSignDataMgr.Instance.TodayIsComplete? nowindex: nowindex-1))
            {
                string withdarwkey = minfo.WithdrawKey;
                UmengDisMgr.Instance.CountOnPeoples("dktx_arrive", withdarwkey);
                // Saved as full, so the next refresh takes the ready-to-claim branch above.
                WithdrawSignDataMgr.Instance.UpdateTaskinfo(minfo.ID, minfo.targetValue);
                mWithdrawSingItem.SetPanelInfo(WithdrawSignItem.State.Complete, minfo.Dir, 1, minfo.targetValue + "/" + minfo.targetValue, minfo.WithdrawValue,
                    delegate
                    {
                        if (string.IsNullOrEmpty(withdarwkey))
                        {
                            ShowPublicTip.Instance.Show("服务器异常,请稍后再试");
                            return;
                        }
                        WechatInfo.WeixinTixian(withdarwkey,
                                delegate (bool pushState)
                                {
                                    if (pushState)
                                    {
                                        WithdrawSignDataMgr.Instance.CompleteWithdraw(minfo.ID);
                                        UpdateItemUI(mWithdrawSingItem, minfo);
                                        WithdrawSuccessPanel.ShowValue = minfo.WithdrawValue;
                                        UIPanelManager.Instance.PushPanel(PanelType.WithdrawSuccessPanel);
                                        WithdrawLogData.AddInfo(GameTime.GameClock.NowTime, minfo.WithdrawValue);
                                        UmengDisMgr.Instance.CountOnPeoples("dktx_get", withdarwkey);
                                    }
                                },
                                delegate (WeXin.ErrorCode errcode)
                                {
                                    switch (errcode.Code)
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
                                            ShowPublicTip.Instance.Show("异常:" + errcode.Code + ":"+errcode.Info);
                                            break;
                                    }
                                }
                        );
                    });
            }
            else
            {
                // Uses the same finished-day count; the bar shows it against the target, so 3 of 5
                // fills to 0.6 and reads 3/5.
                var mdays = WithdrawSignDataMgr.Instance.TodayIsComplete ? nowindex : nowindex - 1;
                var mstate = WithdrawSignItem.State.Lock;
                //判断本地提现是否是处于红包
                var mWithdrawData = WithdrawSignDataMgr.Instance;
                // Only the milestone named by RunningID is drawn as running, and the other
                // unreached milestones are drawn as locked.
                if (mWithdrawData.IsUnlock(minfo.ID))
                {
                    mstate = WithdrawSignItem.State.Runing;
                }

                mWithdrawSingItem.SetPanelInfo(mstate, minfo.Dir,(float)mdays/minfo.targetValue, mdays + "/" + minfo.targetValue, minfo.WithdrawValue, delegate
                {
                    // The click only explains why nothing can be claimed yet, with one tip for the
                    // open milestone and another for locked ones.
                    if (mstate == WithdrawSignItem.State.Runing)
                    {
                        ShowPublicTip.Instance.Show("打卡次数不足");
                    }
                    else
                    {
                        ShowPublicTip.Instance.Show("当前任务未解锁");
                    }
                });
            }
        }

    }
    protected override void MAwake()
    {
    }

    public override void OnEnter()
    {        
        IsShowPanel(true);
        UpdateUI();
    }

    /// <summary>
    /// Runs when a panel pushed on top is popped, for example after closing the success panel, so
    /// the rows redraw with the claim applied.
    /// </summary>
    public override void OnSume()
    {
        base.OnSume();
        UpdateUI();
    }


    public override void OnExit()
    {
        IsShowPanel(false);
    }

    private void UpdateUI()
    {
        // UIInit draws each row as it creates it, so the refresh loop is needed only on later
        // shows.
        if (!mUIIsInit)
        {
            UIInit();
        }
        else
        {
            foreach (var item in mDic_info_item)
            {
                UpdateItemUI(item.Value, item.Key);
            }
        }

        if (!WithdrawSignDataMgr.Instance.TodayIsComplete)
        {
            // Shows finished days: index 4 shows 3 while today's task is unfinished and 4 once it
            // is done.
            InfoText.text = (WithdrawSignDataMgr.Instance.NowDaysIndex - 1).ToString();
        }
        else
        {
            InfoText.text = WithdrawSignDataMgr.Instance.NowDaysIndex.ToString();
        }


        var minfo = WithdrawSignDataMgr.Instance.GetTaskInfo(WithdrawSignDataMgr.Instance.NowDaysIndex);

        // A level task with no recorded progress takes the current level from game data. This
        // writes into the manager's stored Info, and the change reaches storage with the manager's
        // next save.
        if(minfo.nowValue == 0)
        {
            switch (minfo.mType)
            {
                case WithdrawSignDataMgr.Type.LuckTabble:                    
                    break;
                case WithdrawSignDataMgr.Type.AirbubbleRed:
                    break;
                case WithdrawSignDataMgr.Type.WorkerLv:
                    minfo.nowValue = GameDataMgr.Simple.Data.WokerLevel;
                    break;
                case WithdrawSignDataMgr.Type.EarnLv:
                    minfo.nowValue = GameDataMgr.Simple.Data.IncomeLevel;
                    break;
                case WithdrawSignDataMgr.Type.SpeedLv:
                    minfo.nowValue = GameDataMgr.Simple.Data.SpeedLevel;
                    break;
                case WithdrawSignDataMgr.Type.Days:
                    break;
                default:
                    break;
            }
        }

        TaskShcduleInfo.text = minfo.nowValue + "/" + minfo.targetValue;
        TaskDir.text = minfo.Dir;

        mEampInfo = minfo;

        // Runs after the rows exist, which HideContentChiitem needs when it first records their
        // positions.
        EnterAni();
        UmengDisMgr.Instance.CountOnNumber("dktx_show", null);
    }

    private void IsShowPanel(bool isShow)
    {
        // Reuses an existing CanvasGroup or adds one, so the fade works on any panel object.
        if (canvasGroup == null)
        {
            canvasGroup = transform.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
        if (Main != null)
        {
            // A Main that was shrunk below full size is reset to full size before the fade.
            if (Main.localScale.x < 1)
            {
                Main.localScale = Vector3.one;
            }
        }
        // Interactable and raycast blocking switch at once; only the alpha fades, over 0.2
        // seconds.
        canvasGroup.DOFade(isShow ? 1 : 0, 0.2f);
        canvasGroup.interactable = isShow;
        canvasGroup.blocksRaycasts = isShow;
    }

    private Dictionary<RectTransform, float> mDic_chiitem_x = null;
    /// <summary>
    /// 隐藏所有子item到右边
    /// </summary>
    private void HideContentChiitem()
    {
        // Scrolls the list back to its start.
        MContent.anchoredPosition = Vector3.zero;
        // The resting x of each row's first child is recorded only on the first call. The
        // coroutine later looks rows up in this map, so every row must already exist by then.
        if (mDic_chiitem_x == null)
        {
            mDic_chiitem_x = new Dictionary<RectTransform, float>(10);
            for (int i = 0; i < MContent.childCount; i++)
            {
                var mRTF = MContent.GetChild(i).GetChild(0).GetComponent<RectTransform>();
                mDic_chiitem_x.Add(mRTF, mRTF.anchoredPosition.x);
                // A zero-duration tween moves the child straight to x = 600, off to the right.
                mRTF.DOAnchorPosX(600, 0, false);
            }
        }

        for (int i = 0; i < MContent.childCount; i++)
        {
            // Every call snaps all rows out again, so each entry animation starts from the same
            // place.
            MContent.GetChild(i).GetChild(0).GetComponent<RectTransform>().DOAnchorPosX(600, 0, false);
        }
    }
    /// <summary>
    /// 进入动画
    /// </summary>
    private void EnterAni()
    {
        HideContentChiitem();
        // The name string must match the coroutine method IE_EnterAni.
        StartCoroutine("IE_EnterAni");
    }

    /// <summary>
    /// A scratch list used only inside UIInit and cleared both before and after use.
    /// </summary>
    private List<Transform> mlist_setlastlibing = new List<Transform>(15);

    /// <summary>
    /// Created once and reused for every step of the coroutine.
    /// </summary>
    private WaitForSeconds mdelay = new WaitForSeconds(0.05f);
    private IEnumerator IE_EnterAni()
    {
        // Walks the rows in current sibling order, so claimed rows moved to the end slide in last.
        for (int i = 0; i < MContent.childCount; i++)
        {
            var mRTF = MContent.GetChild(i).GetChild(0).GetComponent<RectTransform>();
            var targetx = mDic_chiitem_x[mRTF];
            // Each row eases back to its recorded x over 0.5 seconds, starting 0.05 seconds after
            // the previous row; with seven rows, the last begins 0.3 seconds after the first.
            mRTF.DOAnchorPosX(targetx, 0.5f, false).SetEase(Ease.OutBack);
            yield return mdelay;
        }
    }
}
