/*
 * Holds inspector-filled lists of stage and common withdraw buttons, each with its background,
 * lock, remaining-count widgets and tier info. Awake indexes them by Button so click handlers can
 * look them up. Stage buttons map to both their UI and their info; common buttons map only to
 * their UI, whose Info GetCommonWithraw reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现面板的档位按钮设置
/// </summary>
public class WithdrawPanel_Setting : MonoBehaviour
{
    [Serializable]
    public class StageWithdraw
    {
        public int Index;
        public float WithdrawValue;
    }
    [Serializable]
    public class WithdrawUI
    {
        public Button Btn;
        public Image BtnBg;
        public Transform LockIcon;
        public Transform RemainTrans;
        public Text Remains;
        public StageWithdraw Info;
    }
    [Header("阶段提现")]
    public List<WithdrawUI> StageUIs;
    [Header("普通提现")]
    public List<WithdrawUI> CommonUIs;

    /// <summary>
    /// NonSerialized keeps Unity from saving these maps; they are rebuilt in each Awake.
    /// </summary>
    [NonSerialized]
    public Dictionary<Button, WithdrawUI> mDic_CommonUI = new Dictionary<Button, WithdrawUI>();
    [NonSerialized]
    public Dictionary<Button, WithdrawUI> mDic_StageUI = new Dictionary<Button, WithdrawUI>();
    [NonSerialized]
    public Dictionary<Button, StageWithdraw> mDic_StageInfo = new Dictionary<Button, StageWithdraw>();

    void Awake()
    {
        foreach (var item in StageUIs)
        {
            // Dictionary.Add throws when the same Button appears twice or when Btn is null.
            mDic_StageUI.Add(item.Btn, item);
            mDic_StageInfo.Add(item.Btn, item.Info);
        }
        foreach (var item in CommonUIs)
        {
            mDic_CommonUI.Add(item.Btn, item);
        }
    }

    public StageWithdraw GetStageWithdraw(Button btn)
    {
        // The indexer throws KeyNotFoundException for an unlisted button, and the maps are empty
        // until Awake has run.
        return mDic_StageInfo[btn];
    }

    public WithdrawUI GetStageUI(Button btn)
    {
        return mDic_StageUI[btn];
    }

    public StageWithdraw GetCommonWithraw(Button btn)
    {
        // Common buttons have no info map, so their tier info comes from the UI entry.
        return mDic_CommonUI[btn].Info;
    }
}
