/*
 * Keeps a list of clickable bubble objects. ShowAirBubble tops the list up to a count, and a click
 * on a bubble removes and destroys it, then opens the red panel. RecycleAllAirbubble destroys
 * whatever is left. The panel's callback drives the rest: the first panel's open button calls
 * ShowRwAd, and that call's callback swaps to the second panel. Closing or getting on the second
 * panel pops it, adds the reward to the game cash and records the claim.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 气泡红包
/// </summary>
public class AirBubbleControl : Singlton<AirBubbleControl>
{
    private List<GameObject> mShowing = new List<GameObject>();

    public bool IsHaveRedShowing { get { return mShowing.Count > 0; } }

    public void Init()
    {
    }

    /// <summary>
    /// 显示气泡红包,最多number个;点击打开红包面板,领取后加现金
    /// </summary>
    public void ShowAirBubble(int number, Transform parent)
    {
        // Destroyed bubbles compare equal to null in Unity, so they are dropped here and do not
        // count toward number.
        mShowing.RemoveAll(item => item == null);
        var mCanvas = Singlton<MainGame>.Instance.GetAirBubbleCanvas;
        // This only adds. With 2 showing and number 3, one bubble is made; a smaller number
        // removes none.
        while (mShowing.Count < number)
        {
            var mBubble = new GameObject("AirBubble");
            mBubble.transform.SetParent(mCanvas != null ? mCanvas.transform : parent, false);
            mBubble.AddComponent<Image>();
            mBubble.AddComponent<Button>().ButtonAddListener(() => ClickAirBubble(mBubble));
            mShowing.Add(mBubble);
        }
    }

    void ClickAirBubble(GameObject mBubble)
    {
        mShowing.Remove(mBubble);
        Object.Destroy(mBubble);
        // The value is computed once, so the amount passed to the panel and the amount later added
        // are the same.
        float rewardValue = Singlton<MainGame>.Instance.GetGameRedRmb(Singlton<MainGame>.Instance.HaveRmb.Value);
        var mData = new RedpanelV2.Data(RedpanelV2.PanelShowType.One, RedpanelV2.TwoPanelBtnShowType.BtnInfo0, rewardValue, (mpanel, mbtnClick) =>
        {
            switch (mbtnClick)
            {
                case RedpanelV2.PanelClickBtn.One_CloseBtn:
                    UIPanelManager.Instance.PopPanel();
                    break;
                case RedpanelV2.PanelClickBtn.One_OpenBtn:
                    GameAdControl.Instance.ShowRwAd("qp_video", () =>
                    {
                        mpanel.OnePanelIsShow(false);
                        mpanel.TwoPanelIsShow(true, true);
                    });
                    break;
                case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                // Both buttons of the second panel pay the reward.
                case RedpanelV2.PanelClickBtn.Two_GetBtn:
                    UIPanelManager.Instance.PopPanel();
                    Singlton<MainGame>.Instance.UpdateGameRmb(rewardValue);
                    WithdrawSignDataMgr.Instance.UpdateData(WithdrawSignDataMgr.Type.AirbubbleRed);
                    break;
            }
        });
        UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, mData);
    }

    public void RecycleAllAirbubble()
    {
        foreach (var item in mShowing)
        {
            if (item != null) Object.Destroy(item);
        }
        mShowing.Clear();
    }
}
