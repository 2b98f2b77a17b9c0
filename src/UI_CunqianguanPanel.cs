/*
 * Runs a withdrawal panel: a row of amount items built once from CunqianguanMgr, single selection
 * among them, a coin total with its yuan estimate, and a withdraw button. Withdrawing checks that
 * an item is selected and has remains left, then asks CunqianguanMgr and, on success, refreshes
 * the item, deducts coins and shows a success panel and log entry. RefreshUI must be called to
 * build the items; later calls rewrite them from the manager's item-transform pairs.
 */
using Assets.TelroBex.QMHDUIModel.Cunqianguang;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_CunqianguanPanel : MonoBehaviour
{
    [Header("按钮")]
    public Button WithdrawBtn;
    public Button CloseBtn;
    [Header("文本")]
    public Text HaveCoinText;
    public Text CoinDir;
    public Text Dir;
    [Header("对象父物体")]
    public Transform Parent;
    public HorizontalLayoutGroup mCoinArea;
    private Transform OnChangeTrans;
    private bool mInited;
    public Button VideoTestBtn;

    public void Start()
    {
        CloseBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        WithdrawBtn.ButtonAddListener(() =>
        {
            Debug.Log("点击提现按钮");
            if (OnChangeTrans == null)
            {
                ShowPublicTip.Instance.Show("请选择提现金额");
                return;
            }
            UIShowInfo mUIShowInfo = CunqianguanMgr.Instance.GetUIShowinfo(OnChangeTrans);
            if (mUIShowInfo == null)
            {
                Debug.LogError("逻辑异常");
                return;
            }
            if (mUIShowInfo.Remains <= 0)
            {
                ShowPublicTip.Instance.Show("该阶段已提现完成");
                return;
            }
            Debug.Log("点击提现按钮1");
            // Captured so the callback updates the item that was withdrawn even if the selection
            // changes before it returns.
            Transform mWithdrawTrans = OnChangeTrans;
            CunqianguanMgr.Instance.ClickWithdraw(mUIShowInfo, info =>
            {
                if (info.IsSucc)
                {
                    Debug.LogError("提现金额:" + mUIShowInfo.Value + ":key:" + mUIShowInfo.WithdrawKey);
                    UmengDisMgr.Instance.CountOnPeoples("cqg_tx_get", mUIShowInfo.WithdrawKey);
                    mUIShowInfo.UpdateData();
                    SetItemInfo(mWithdrawTrans, mUIShowInfo);
                    // Coins deducted are the withdrawn value times CoinRatio, truncated toward
                    // zero by the int cast.
                    CunqianguanMgr.Instance.SubCoin((int)(mUIShowInfo.Value * CunqianguanMgr.CoinRatio));
                    RefreshUI_Coin();
                    // Code 209 still counts as success, so the item and coin updates above have
                    // run; only the success panel and log entry are skipped.
                    if (info.ErrorCode == 209)
                    {
                        ShowPublicTip.Instance.Show("重复提现");
                        return;
                    }
                    WithdrawSuccessPanel.ShowValue = mUIShowInfo.Value;
                    UIPanelManager.Instance.PushPanel(PanelType.WithdrawSuccessPanel, false);
                    Assets.CydaVex.Scripts.UI.UIWithdrawLog.WithdrawLogData.AddInfo(GameTime.GameClock.NowTime, mUIShowInfo.Value);
                    return;
                }
                // Failures show a fixed tip for code 214 and the returned message otherwise.
                if (info.ErrorCode == 214)
                {
                    ShowPublicTip.Instance.Show("请求频繁");
                    return;
                }
                ShowPublicTip.Instance.Show(info.Msg);
            });
        });
        Dir.text = "每<color=#e0433e>观看</color>一个视频，都会获得<color=#e0433e>额外元宝</color>奖励\n<color=#e0433e>明日可直接提现</color>，无门槛，秒到账";
        // Adds to the video count and redraws, which builds the items on first use.
        VideoTestBtn.onClick.AddListener(() =>
        {
            CunqianguanMgr.Instance.AddVideos();
            RefreshUI();
        });
    }

    public void RefreshUI()
    {
        if (!mInited)
        {
            // The first call builds and registers the items; Init already sets every item, so the
            // loop is only needed afterwards.
            Init();
        }
        else
        {
            foreach (KeyValuePair<UIShowInfo, Transform> item in CunqianguanMgr.Instance.mDic_info_trans)
            {
                SetItemInfo(item.Value, item.Key);
            }
        }
        RefreshUI_Coin();
    }

    public void RefreshUI_Coin()
    {
        HaveCoinText.text = CunqianguanMgr.Instance.GetCoin.ToString();
        // 10000 coins make one yuan: 12345 shows as 1.23.
        CoinDir.text = string.Format("约{0}元", (CunqianguanMgr.Instance.GetCoin / 10000f).ToString("0.00"));
        // Toggling the layout group forces it to lay out the row again after the coin text width
        // changes.
        mCoinArea.enabled = false;
        mCoinArea.enabled = true;
    }

    private void Init()
    {
        if (mInited)
        {
            return;
        }
        mInited = true;
        List<UIShowInfo> mAllInfo = CunqianguanMgr.Instance.GetAllInfo();
        // Item i uses Parent's child i, so Parent needs at least as many children as there are
        // infos.
        for (int i = 0; i < mAllInfo.Count; i++)
        {
            UIShowInfo info = mAllInfo[i];
            info.UpdateData();
            Transform item = Parent.GetChild(i);
            SetItemInfo(item, info);
            CunqianguanMgr.Instance.AddPireInfo(info, item);
            item.GetComponent<Button>().ButtonAddListener(() =>
            {
                ChangeTrans(item);
            });
        }
    }

    private void SetItemInfo(Transform mtran, UIShowInfo info)
    {
        mtran.Find("value").GetComponent<Text>().text = info.Value.ToString("0.0");
        mtran.Find("remains").GetComponent<Text>().text = string.Format("剩余{0}次", info.Remains);
        mtran.Find("changeIcon/value2").GetComponent<Text>().text = info.Value.ToString("0.0");
        // Keeps the selection highlight when an item is redrawn.
        if (mtran == OnChangeTrans)
        {
            ChangeTransUI(mtran);
            return;
        }
        NoChangeTransUI(mtran);
    }

    public void ChangeTrans(Transform mtrans)
    {
        Debug.Log("选择按钮:" + mtrans);
        OnChangeTrans = mtrans;
        // Only the picked child shows its changeIcon, so at most one item looks selected.
        for (int i = 0; i < Parent.childCount; i++)
        {
            if (Parent.GetChild(i) == mtrans)
            {
                ChangeTransUI(mtrans);
            }
            else
            {
                NoChangeTransUI(Parent.GetChild(i));
            }
        }
    }

    private void ChangeTransUI(Transform mtrans)
    {
        mtrans.Find("changeIcon").ShowCanvasGroup();
    }

    private void NoChangeTransUI(Transform mtras)
    {
        mtras.Find("changeIcon").HideCanvasGroup();
    }
}
