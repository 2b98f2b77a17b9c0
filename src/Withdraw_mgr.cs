/*
 * A lazily created shared manager for withdrawal buttons and their conditions. IsWithdrawValue
 * scans every active WithdrawBtnBase in the scene and keeps those blocked by order whose value is
 * not in the withdrawal history. It then reports whether the requested value is the smallest of
 * those kept. The manager also maps each button to its condition object: a button is registered
 * only once, an update replaces only an existing entry, and an unregistered button counts as
 * having met its condition. Reactive properties let other code publish button changes and
 * condition refresh requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class Withdraw_mgr
{
    #region 旧模式(弃用）
    /// <summary>
    /// Marked obsolete with error set to true, so any call to it fails to compile.
    /// </summary>
    [System.Obsolete("已弃用", true)]
    public bool IsCanClick(float value)
    {
        IDebug.LogError(value);
        bool _value = true;
        var gethis = WechatInfo.GetWithdrawHisotryInfo();
        for (int i = 0; i < mList_withdrasChange.Count; i++)
        {
            var hadSelect = mList_withdrasChange[i].WithdrawValue;
            if (hadSelect < value && !gethis.Contains(hadSelect))
            {
                _value = false;
                break;
            }
        }
        return _value;
    }
    #endregion
    #region 是当前订单提现
    public bool IsWithdrawValue(float value)
    {
        IDebug.Log("提现:" + value);
        List<float> gethis = WechatInfo.GetWithdrawHisotryInfo();
        var arr = GameObject.FindObjectsOfType<WithdrawBtnBase>();
        // A min of 0 means no candidate has been found yet, so a qualifying value of 0 is never
        // kept; with no candidates, only a request for 0 returns true.
        float min = 0;
        foreach(var mtmp in arr)
        {
            if (mtmp.IsBanClickByOrder)
            {
                if (!gethis.Contains(mtmp.WithdrawValue))
                {
                    if (min == 0)
                    {
                        min= mtmp.WithdrawValue;
                    }
                    else if (min> mtmp.WithdrawValue)
                    {
                        min = mtmp.WithdrawValue;
                    }
                }
            }
        }
        IDebug.Log("提现:" + min + "=" + value);
        // Example: unwithdrawn blocked buttons with values 5 and 2 give a min of 2, so a request
        // for 2 returns true and a request for 5 returns false.
        return min == value;
    }
    #endregion
    #region 提现按钮的状态
    public enum WithdrawBtnState
    {
        None = 0x00,
        Change = 0x01,
        HadGet = 0x02
    }
    #endregion
    #region Data

    private static Withdraw_mgr mInstance;
    public static Withdraw_mgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Withdraw_mgr();
            }
            return mInstance;
        }
    }
    #region 旧模式（弃用）
    /// <summary>
    ///  切换触发的提现按钮
    /// </summary>
    public UniRx.ReactiveProperty<WithdrawBtnBase> ChangeBtn = new UniRx.ReactiveProperty<WithdrawBtnBase>();
    /// <summary>
    /// 切换的值
    /// </summary>
    public UniRx.ReactiveProperty<float> ChangeVlaue = new UniRx.ReactiveProperty<float>(0);
    /// <summary>
    /// 检测状态
    /// </summary>
    public UniRx.ReactiveProperty<int> CheckState = new UniRx.ReactiveProperty<int>(0);
    /// <summary>
    /// 正在变化的按钮
    /// </summary>
    List<WithdrawBtnBase> mList_withdrasChange = new List<WithdrawBtnBase>();
    #endregion
    /// <summary>
    /// 检测条件的时候，如果要触发 则派发这个值，哪个按钮派发了，则 会刷新这个按钮下的　条件
    /// </summary>
    public UniRx.ReactiveProperty<int> UpdateConditionSender= new UniRx.ReactiveProperty<int>();
    /// <summary>
    /// key 是 按钮，value 是 该按钮下的条件
    /// </summary>
    Dictionary<WithdrawBtnBase, Withdraw_Condition_base> mDic_withdraw_btn_condition = new Dictionary<WithdrawBtnBase, Withdraw_Condition_base>();

    #endregion
    #region public 



    public bool IsCompleteWithdrawCondition=false;
    /// <summary>
    /// A button that is already in the change list is ignored, so each button appears there once.
    /// </summary>
    public void AddClickBan(WithdrawBtnBase Withdraw_changeBase)
    {
        if (mList_withdrasChange.Contains(Withdraw_changeBase))
        {
            return;
        }
        mList_withdrasChange.Add(Withdraw_changeBase);
    }
    #region 新模式
    /// <summary>
    /// A button that is already registered keeps its first condition; UpdateBtnConditionInfo
    /// replaces it.
    /// </summary>
    public void AddBtnConditionInfo(WithdrawBtnBase key, Withdraw_Condition_base  value)
    {
        if (!mDic_withdraw_btn_condition.ContainsKey(key))
        {
            mDic_withdraw_btn_condition.Add(key, value);
        }
    }
    public void UpdateBtnConditionInfo(WithdrawBtnBase key, Withdraw_Condition_base value)
    {
        if (!mDic_withdraw_btn_condition.ContainsKey(key))
        {
            // An unknown key is only logged as an error; nothing is added.
            IDebug.LogError("字典中没有该key");
            return;
        }
        mDic_withdraw_btn_condition[key] = value;
    }



    public bool ConditionIsComplete(WithdrawBtnBase key)
    {
        if (!mDic_withdraw_btn_condition.ContainsKey(key))
        {
            return true;
        }
        return mDic_withdraw_btn_condition[key].MIsComplete;
    }
    #endregion
    #endregion
}
