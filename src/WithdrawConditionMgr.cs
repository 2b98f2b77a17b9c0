/*
 * Singleton that, once created, logs the key of each newly selected withdraw button; ShowCondition
 * only prints that key.
 */
using UnityEngine;
using UniRx;
using System;

/// <summary>
/// 展示不同的的完成条件
/// </summary>
public class WithdrawConditionMgr : Singlton<WithdrawConditionMgr>
{

    public WithdrawConditionMgr()
    {
        Singlton<WithdrawBtnInfoMgr>.Instance.ChangeBtn.Subscribe((value)=> {
            // Skips the null value emitted when the subscription starts.
            if (value == null)
            {
                return;
            }
            ShowCondition(value.mWithdrawKey);
        });
    }

    public void ShowCondition(string key)
    {
        IDebug.Print(string.Format("显示提现条件内容:提现密匙:{0}",key));
    }
}
