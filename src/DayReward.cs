/*
 * Drives the daily-reward entry button. Its slider follows share progress whenever the making
 * level changes. Its percentage text shows the highest progress among the day-reward entries and
 * is refreshed whenever the video-click count changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using System;
using DG.Tweening;
using Tool.Utils.Animation;

public class DayReward : MonoBehaviour
{
    public Button ClickBtn;
    public Text SchduleInfoText;
    public Image Slidervalue;
    void Start()
    {
        ClickBtn.ButtonAddListener(ClickBtnLogic);
        Singlton<MainGame>.Instance.MakingLevel.Subscribe(value=> {
            // Only the returned fill amount is used; the shared and needed counts are discarded.
            Slidervalue.fillAmount = RedSchduleVirtual.ShareSchdule_SliderValue(out var hadShare, out var needShare);
        }).AddTo(this);
        UpdateSchduleInfoText();
    }

    void ClickBtnLogic()
    {
        // Clicks are blocked while the guide is at or before the step that bans clicking;
        // otherwise the click is counted and the panel opens.
        if (GameDataMgr.Simple.Data.GuideNowStep <= Singlton<MainGame>.Instance.GuideStepBeforBanClick)
        {
            return;
        }
        UmengDisMgr.Instance.CountOnNumber("mrjl_icon", null);
        UIPanelManager.Instance.PushPanel(PanelType.EnterDayRewardPanel);
    }
    private void UpdateSchduleInfoText()
    {
        Singlton<MainGame>.Instance.GameDayRewardVideoClicks.Subscribe(value =>
        {
            UpdateSchdule();
        }).AddTo(this);
    }


    public void UpdateSchdule()
    {
        // Data is set up again before reading, so the list reflects the current local state.
        UIDayReward.UI_DayRewardData.Init();
        List<UIDayReward.Data.Info> infos = UIDayReward.UI_DayRewardData.Data.GetLocalDataAllInfo();
        float value = 0;
        // Keeps the largest NowSchdule value, starting from 0; an empty list shows 0.00%.
        foreach (var data in infos)
        {
            if (value < data.NowSchdule)
            {
                value = data.NowSchdule;
            }
        }
        // Two decimals, so 42.5 becomes "42.50%".
        SchduleInfoText.text = string.Format(@"{0}%", value.ToString("0.00"));
    }
}
