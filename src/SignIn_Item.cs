/*
 * Shows one day of the sign-in row and forwards claims to SignInItemMgr. Clicking today's item
 * shows a rewarded ad whose callback writes Index into ClickIndex. The item then reacts through
 * three subscriptions tied to its lifetime: the clicked item runs State_Click and the others
 * State_NoClick, TodayIsHadSign sets the signed or open look, and IsShowSignReward triggers
 * TodayReward. The virtual methods are hooks for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class SignIn_Item : MonoBehaviour
{
    public int Index = 0;
    public Button ClickBtn;
    public Text IndexText;
    public Transform isGetMask;
    public Transform isChoose;
    public Text coinText;
    void Start()
    {
        ButtonExtension.ButtonAddListener(ClickBtn, () =>
        {
            // Items for other days do nothing when pressed.
            if (Index == SignInItemMgr.Instance.TodaySignIndex)
            {
                GameAdControl.Instance.ShowRwAd("qd_daily_video", () => {
                    SignInItemMgr.Instance.ClickIndex.Value = Index; 
                    }, null, null);


            }

        });


        // Skip(1) passes over the current value pushed at Subscribe, so only later clicks claim; an
        // item made after today's sign-in does not claim it again. AddTo(this) ends each
        // subscription when this item is destroyed, since the manager outlives it.
        SignInItemMgr.Instance.ClickIndex.Skip(1).Subscribe(value =>
        {
            if (value == Index)
            {
                State_Click();
            }
            else
            {
                State_NoClick();
            }
        }).AddTo(this);

        // There is no Skip here, so the current value paints the item at Start. Example with today
        // at day 3 and unsigned: days 1–2 show as signed, day 3 turns on isChoose and shows
        // unsigned, and later days show unsigned.
        SignInItemMgr.Instance.TodayIsHadSign.Subscribe(isHadSignin =>
        {
            //检查今天是否签到过，如果签到过就会变成灰色的
            var todayIndex = SignInItemMgr.Instance.TodaySignIndex;

            if (Index < todayIndex)
            {
                //已签到
                State_HadSignin();
            }
            else if (Index == todayIndex)
            {
                if (isHadSignin)
                {
                    State_HadSignin();
                }
                else
                {
                    isChoose.gameObject.SetActive(true);
                    //没签到
                    State_NoSignin();
                }
            }
            else
            {
                //没签到
                State_NoSignin();
            }
        }).AddTo(this);





        // If the reward was already flagged before this item started, TodayReward runs at once
        // with today's index.
        SignInItemMgr.Instance.IsShowSignReward.Subscribe(value =>
        {
            if (value)
            {
                TodayReward(SignInItemMgr.Instance.TodaySignIndex);
            }
        }).AddTo(this);

        MStart();
    }


    public virtual void MStart()
    {
        if (IndexText!=null)
        {
            IndexText.text = $"第{Index}天";
        }

    }

    //没有签到
    public virtual void State_NoSignin()
    {
        IDebug.Log($"第{Index}天:未签到");
    }
    //已经签到
    public virtual void State_HadSignin()
    {
        IDebug.Log($"第{Index}天:已签到");
        isGetMask.gameObject.SetActive(true);
    }
    //点击签到
    public virtual void State_Click()
    {
        // Asks the panel manager for the sign panel and hands it this item's Index to grant the
        // reward.
        UIPanelManager.Instance.GetBasePanel(PanelType.SignPanel)
            .GetComponent<SignPanel>().GetRaward(Index);


        isGetMask.gameObject.SetActive(true);
        isChoose.gameObject.SetActive(false);
    }

    //没有点击时
    public virtual void State_NoClick()
    {
    }

    //今日领取奖励
    public virtual void TodayReward(int signIndex)
    {
    }
}
