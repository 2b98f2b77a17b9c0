/*
 * Singleton that holds the selected withdraw button and the registered buttons, and decides which
 * tiers are unlocked. CheckBtnState reads WithdrawLog for paid keys, finds the highest paid
 * WithdrawIndex, and unlocks every button up to the next tier. With IsIndexUnlock false it locks
 * them all.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class WithdrawBtnInfoMgr : Singlton<WithdrawBtnInfoMgr>
{
    //点击当前按钮
    public ReactiveProperty<WithdrawBtnInfoBase> ChangeBtn = new ReactiveProperty<WithdrawBtnInfoBase>();

    //是否顺序解锁按钮,true以提现按钮大小为第二优先级开锁,false全部按钮锁住
    public bool IsIndexUnlock = true;

    //提现按钮列表
    List<WithdrawBtnInfoBase> mList_WithdrawInfo = new List<WithdrawBtnInfoBase>();

    public WithdrawBtnInfoMgr()
    {
        // Subscribing emits the current null value first; the check skips it, and only real
        // selections are logged.
        ChangeBtn.Subscribe((value) => {

            if (value==null)
            {
                return;
            }

            IDebug.Print(string.Format("点前点击提现按钮金额:{0},提现密匙:{1}", value.Value, value.mWithdrawKey));
        });
    }

    public void AddWithdrawBtnInfo(WithdrawBtnInfoBase info)
    {
        // A button already in the list is ignored, so each registers once.
        if (mList_WithdrawInfo.Contains(info))
        {
            return;
        }
        mList_WithdrawInfo.Add(info);
    }


    /// <summary>
    /// 检测按钮是否解锁(是否为下一个顺序)
    /// </summary>
    public void CheckBtnState()
    {
        //按顺序解锁关闭
        if (!IsIndexUnlock)
        {
            // Buttons with index 0 stay clickable even when locked, because the click check in
            // WithdrawBtnInfoBase ignores them.
            foreach (var item in mList_WithdrawInfo)
            {
                item.UpdateUnlockState(false);
            }
        }
        else
        {//按顺序解锁开启
            //获取最高未解锁顺序
            WithdrawBtnInfoBase mLastInfo = null;

            // Finds the paid button with the largest WithdrawIndex. On a tie, the first one in
            // list order is kept.
            foreach (var item in mList_WithdrawInfo)
            {
                //如果是已提现
                if (Singlton<WithdrawLog>.Instance.IsWithdraw(item.mWithdrawKey))
                {
                    if (mLastInfo == null)
                    {
                        mLastInfo = item;
                    }
                    else if (
                        item.WithdrawIndex > mLastInfo.WithdrawIndex)
                    {
                        mLastInfo = item;
                    }
                }
            }

            //获取次顺序
            int mNextIndex = 0;
            // If nothing is paid yet, the next tier is 1.
            if (mLastInfo == null)
            {
                mNextIndex = 1;
            }
            else
            {
                mNextIndex = mLastInfo.WithdrawIndex + 1;
            }

            //以次顺序为标准,来解锁
            foreach (var item in mList_WithdrawInfo)
            {
                // A button with the next index becomes the bound. If no button has that index, the
                // bound stays at the highest paid index, so every higher tier locks. Example: paid
                // {1,2} with no index 3 gives a bound of 2.
                if (mNextIndex == item.WithdrawIndex)
                {
                    mLastInfo = item;
                }
            }

            foreach (var item in mList_WithdrawInfo)
            {
                // Tiers up to the bound unlock, including paid tiers and index 0. With paid {1,2},
                // indices 0 to 3 open and 4 and above lock; with no bound only index 0 opens.
                if (item.WithdrawIndex <= (mLastInfo == null ? 0 : mLastInfo.WithdrawIndex))
                {
                    item.UpdateUnlockState(true);
                }
                else
                {
                    item.UpdateUnlockState(false);
                }
            }

        }

    }

}
