/*
 * Withdraw action for the amount chosen in Withdraw_mgr. It checks the balance, tier order and
 * conditions, disables the button briefly, maps the amount to a request key and calls
 * WechatInfo.WeixinTixian. On success it counts the event, adds the amount to local history,
 * increments CheckState so the buttons refresh, and clears the selected amount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class Withdraw_Get : MonoBehaviour
{
    public Button WithdrawBtn;

    void Start()
    {
        WithdrawBtn.ButtonAddListener(WithdrawLogic);

        Withdraw_mgr.Instance.ChangeVlaue.Subscribe((value) =>
        {
            WithdrawState(value);
        });
    }

    void WithdrawState(float changeValue)
    {

    }

    /// <summary>
    /// 提现逻辑
    /// </summary>
    void WithdrawLogic()
    {

        // The selected amount is compared with GameRedRmb, so a balance exactly equal to the
        // amount passes.
        if (Withdraw_mgr.Instance.ChangeVlaue.Value > GameDataSender.GameRedRmb.Value)
        {
            ShowPublicTip.Instance.Show("红包券不够哦~");
            return;
        }

        if (!Withdraw_mgr.Instance.IsWithdrawValue(Withdraw_mgr.Instance.ChangeVlaue.Value))
        {
            ShowPublicTip.Instance.Show("请先完成上一档提现");
            return;
        }

        // Refreshes IsCompleteWithdrawCondition for the selected button; ChangeBtn must be
        // non-null here.
        Withdraw_mgr.Instance.ChangeBtn.Value.ConditionIsComplete();
        if (!Withdraw_mgr.Instance.IsCompleteWithdrawCondition)
        {
            ShowPublicTip.Instance.Show("完成条件后可提现");
            return;
        }


        // The amount is converted to coins with the ratio and truncated to int. Only 3000, 4000
        // and 5000 select a specific key; any other value keeps item1.
        int mShowValue = (int)(Withdraw_mgr.Instance.ChangeVlaue.Value * GameDataSender.GameRedCoinsToRmbRotaio);
        WithdrawBtn.interactable = false;
        // The button re-enables after two seconds, whatever the request result.
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe((_)=> {
            WithdrawBtn.interactable = true;
        });

        string key = "item1";
        switch (mShowValue)
        {
            case 3000:
                key = "key1";
                break;
            case 4000:
                key = "key2";
                break;
            case 5000:
                key = "key3";
                break;
        }
        WechatInfo.WeixinTixian(key, (pushState) => {

            if (pushState)
            {


                //UmegnDis
                switch (Withdraw_mgr.Instance.ChangeVlaue.Value)
                {
                    case 0.3f:
                        UmengDisMgr.Instance.CountOnPeoples("0.3_cash", GameDataSender.GamePlayingLevel.Value.ToString());
                        break;
                    case 0.4f:
                        UmengDisMgr.Instance.CountOnPeoples("0.4_cash", GameDataSender.GamePlayingLevel.Value.ToString());
                        break;
                    case 0.5f:
                        UmengDisMgr.Instance.CountOnPeoples("0.5_cash", GameDataSender.GamePlayingLevel.Value.ToString());
                        break;
                }



                // History is written before ChangeVlaue is reset, because it reads the selected
                // amount, and before the buttons recheck their paid state from it.
                WechatInfo.AddLocalWithdrawHistory(Withdraw_mgr.Instance.ChangeVlaue.Value);
                //更新红包状态
                Withdraw_mgr.Instance.CheckState.Value += 1;
                Withdraw_mgr.Instance.ChangeVlaue.Value = 0;
                ShowPublicTip.Instance.Show("提现成功,请到微信查看");
            }
            else
            {
                // A false push state shows a failure tip; the error callback below does nothing.
                ShowPublicTip.Instance.Show("提现失败");
            }
            
        },(errorcode)=> {

            });
    }
}
