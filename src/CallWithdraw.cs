/*
 * Click handler that withdraws for the button currently selected in WithdrawBtnInfoMgr. In the
 * Windows editor it records the key straight away. Elsewhere it calls WechatInfo.WeixinTixian and
 * records the key only on success, then rechecks which tiers are unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WeXin;


[RequireComponent(typeof(Button))]
public class CallWithdraw : MonoBehaviour
{


    Button mBtn = null;

    private void Awake()
    {
        mBtn = GetComponent<Button>();
    }


    // Use this for initialization
    void Start()
    {
        mBtn.ButtonAddListener(() => {

            // ChangeBtn starts with no value, so a button must have been selected before this
            // runs.
            var key = Singlton<WithdrawBtnInfoMgr>.Instance.ChangeBtn.Value.mWithdrawKey;

            // In the Windows editor the withdraw call is skipped and treated as a success.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                IDebug.Log(Singlton<WithdrawBtnInfoMgr>.Instance.ChangeBtn.Value.mWithdrawKey+"提现成功");
                Singlton<WithdrawLog >.Instance.LocalAddInfo(key);
                Singlton<WithdrawBtnInfoMgr>.Instance.CheckBtnState();
                return;
            }

            WechatInfo.WeixinTixian(key,(pushState)=> {

                // The key is recorded before CheckBtnState runs, because that check reads
                // WithdrawLog to find the highest paid tier.
                if (pushState)
                {
                   //添加该次提现记录
                   Singlton<WithdrawLog>.Instance.LocalAddInfo(key);
                   Singlton<WithdrawBtnInfoMgr>.Instance.CheckBtnState();
                }
            
        }, (error)=> {
                // The error value is not used; every failure shows the same tip.
                ShowPublicTip.Instance.Show("提现失败");
            });

        });
    }
}
