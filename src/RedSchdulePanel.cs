/*
 * Builds the red-packet progress list. On Awake it reads every configured table row, clones one
 * item per row under Content, fills the item from the shared saved progress, level and withdraw
 * flags, and keys it by linesId. Each item then gets a click callback: a Yes click asks
 * RedSchduleVirtual to withdraw and, on success, records the withdrawal and refreshes that item,
 * which hides it. UpdateUI refills every item from the same shared data when the panel is shown
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using EasyExcelGenerated;

public class RedSchdulePanel : MonoBehaviour
{
    /// <summary>
    /// 列表图案
    /// </summary>
    [Tooltip("列表预设体")]
    public Transform Prefabs;
    /// <summary>
    /// 列表父对象(Content)
    /// </summary>
    [Tooltip("Content")]
    public Transform Content;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    [Tooltip("关闭按钮")]
    public Button CloseBtn;
    /// <summary>
    /// 问号按钮
    /// </summary>
    [Tooltip("问号按钮")]
    public Button QuestionBtn;
    /// <summary>
    /// 红包进度数据
    /// </summary>
    private Dictionary<int, RedSchduleItem> mDic_key_redschduleItem;



    /// <summary>
    /// Items are built in Awake, which runs before any Start, so the dictionary already exists by
    /// the time this object's Start runs.
    /// </summary>
    void Awake()
    {
        InitPanel();
    }
    // Use this for initialization
    void Start()
    {
        CloseBtn.ButtonAddListener(CloseBtnLogic);
        QuestionBtn.ButtonAddListener(QuestionBtnLogic);
    }

    private void QuestionBtnLogic()
    {
        RedSchduleVirtual.RedSchdulePanel_QuestionBtnLogic();
    }


    private void CloseBtnLogic()
    {
        RedSchduleVirtual.RedSchdulePanel_CloseBtnLogic();
    }

    private void InitPanel()
    {
        //读取excel配置
        List<RedSchduleTabel> mAllinfos = RedSchduleInfoMgr.RedSchdule.GetTabelAllInfo();
        // On a null table the method stops before the dictionary is created, so no items or click
        // callbacks exist.
        if(mAllinfos == null)
        {
            IDebug.LogError("红包进度配置为空");
            return;
        }
        //实例化列表条目
        mDic_key_redschduleItem = new Dictionary<int, RedSchduleItem>(mAllinfos.Count);
        for (int i = 0; i < mAllinfos.Count; i++)
        {
            RedSchduleItem mItem = Instantiate(Prefabs, Content, false).GetComponent<RedSchduleItem>();
            RedSchduleTabel mTabelInfo = mAllinfos[i];
            //更新界面数据===条目UI数据更新
            SetListItenUIInfo(mItem, mTabelInfo, RedSchduleInfoMgr.RedSchdule.MCommonData.Level);
            // Dictionary.Add throws on a repeated key, so every table row needs a distinct
            // linesId.
            mDic_key_redschduleItem.Add(mTabelInfo.linesId, mItem);
        }
        //条目点击事件赋值
        SetListItemClick();
    }
    /// <summary>
    /// 设置列表条目内容
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="info">Info.</param>
    /// <param name="nowLevel">Now level.</param>
    private void SetListItenUIInfo(RedSchduleItem item, RedSchduleTabel info, int nowLevel)
    {
        // A row is locked only when isUnlock is not 1 and its parsed conditions value exceeds the
        // level. For example, conditions "3" stays locked at level 2 and opens at level 3.
        bool isLock = info.isUnlock != 1;
        if (isLock)
        {
            isLock = info.conditions.TryParseInt() > nowLevel;
        }
        float sliderValue = RedSchduleInfoMgr.RedSchdule.GetSchdule(info.linesId);
        //获取提现信息
        bool isWithdrawed = RedSchduleInfoMgr.RedSchdule.IsWithdrawed(info.linesId);
        // info.lines is passed as the amount and describe_b as the title. The description under
        // the bar is not set here.
        item.UpdateUI(isLock, sliderValue, info.lines, info.describe_b, isWithdrawed);
    }
    /// <summary>
    /// 设置条目需要的点击方法
    /// </summary>
    private void SetListItemClick()
    {
        foreach (var item in mDic_key_redschduleItem)
        {
            // The table row is looked up once, when the callback is wired, and then captured by
            // it.
            RedSchduleTabel info = RedSchduleInfoMgr.RedSchdule.GetTabelInfo(item.Key);
            item.Value.SetClickTypeCall(mclickType =>
            {
                switch (mclickType)
                {
                    case RedSchduleItem.BtnType.Mask:
                    case RedSchduleItem.BtnType.No:
                        {
                        }
                        break;
                    case RedSchduleItem.BtnType.Yes:
                        {
                            RedSchduleVirtual.PushWithdraw(info.WithdrawKey, pushState =>
                            {
                                // The event is counted on every reply, before the success flag is
                                // checked.
                                UmengDisMgr.Instance.CountOnPeoples("mrjl_get", info.lines.ToString());
                                if (pushState)
                                {
                                    // Marking the row as withdrawn before refreshing it makes the
                                    // item's UpdateUI deactivate it.
                                    RedSchduleInfoMgr.RedSchdule.UpdateWithdrawInfo(item.Key,true);
                                    //更新条目
                                    SetListItenUIInfo(item.Value, info, RedSchduleInfoMgr.RedSchdule.MCommonData.Level);
                                }
                            });
                        }
                        break;
                    default:
                        break;
                }
            });
        }
    }



    /// <summary>
    /// Panel打开时刷新
    /// </summary>
    public void UpdateUI()
    {
        foreach (var item in mDic_key_redschduleItem)
        {
            RedSchduleTabel info = RedSchduleInfoMgr.RedSchdule.GetTabelInfo(item.Key);
            //更新界面数据===条目UI数据更新
            SetListItenUIInfo(item.Value, info, RedSchduleInfoMgr.RedSchdule.MCommonData.Level);
        } 
    }
}
