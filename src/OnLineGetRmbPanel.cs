/*
 * Online reward panel. A subscription to RunTimeStr updates the time text and the fill bar, and
 * sends an analytics event on whole hours. Before the target is reached, the withdraw button shows
 * a tip with a one-second lock. After it, Frame1 is swapped for Frame2. The video button plays a
 * rewarded ad that adds to Condition2Info's count. OnEnter hides the tip, shows Frame1 and
 * refreshes the counters.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class OnLineGetRmbPanel : BasePanel
{
	public Button CloseBtn;

	public Button WithdrawGetBtn;

	public Image SliderValue;

	public Text OnLineTime;

	private bool isPlayingAni;

	public Transform TipFrame;

	public Text TipFrameText;

	public Transform Frame1;

	public Transform Frame2;

	public Button VideoBtn;

	public Text Condition1;

	public Text COndition2;

	private void Start()
	{
		CloseBtn.ButtonAddListener(delegate
		{
			UIPanelManager.Instance.PopPanel();
		});
		OnLineGetRmbMgr.Instance.RunTimeStr.Subscribe(delegate(string value)
		{
			OnLineTime.text = value;
			// For example, 14400 of 28800 seconds fills half the bar.
			SliderValue.fillAmount = (float)OnLineGetRmbMgr.Instance.AllRunSeconds / OnLineGetRmbMgr.AllMaxSeconds;
			int nowHourse = OnLineGetRmbMgr.Instance.AllRunSeconds / 3600;
			int secondsIntoHour = OnLineGetRmbMgr.Instance.AllRunSeconds % 3600;
			// Subscribing also emits the current value, so opening the panel at a total of 0 sends
			// hour 0. Once the text becomes TargetStr it stops changing, and no further events
			// fire.
			if (secondsIntoHour == 0)
			{
				UmengDisMgr.Instance.CountOnPeoples("level_online", nowHourse.ToString());
			}
		}).AddTo(this);
		WithdrawGetBtn.ButtonAddListener(WithdrawBtnClick);
		BtnSetting();
	}

	private void WithdrawBtnClick()
	{
		// isPlayingAni ignores clicks until the one-second timer below clears it.
		if (!isPlayingAni)
		{
			if (!OnLineGetRmbMgr.Instance.IsArriveTarget)
			{
				isPlayingAni = true;
				ShowPublicTip.Instance.Show("在线时长不足,请继续努力");
				Observable.Timer(TimeSpan.FromSeconds(1.0)).Subscribe(delegate
				{
					IsShowTipFrame(isShow: false);
					isPlayingAni = false;
				});
			}
			else
			{
				Frame1.HideCanvasGroup();
				Frame2.ShowCanvasGroup();
			}
		}
	}

	public void IsShowTipFrame(bool isShow, string dir = null)
	{
		if (isShow)
		{
			TipFrameText.text = dir;
			TipFrame.localScale = Vector3.zero;
			TipFrame.ShowCanvasGroup();
			TipFrame.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
		}
		else
		{
			TipFrame.HideCanvasGroup();
		}
	}

	public void BtnSetting()
	{
		VideoBtn.ButtonAddListener(delegate
		{
			GameAdControl.Instance.ShowRwAd("online_hundred_video", delegate
			{
				// Each completed ad adds one video stamped with server time, then refreshes the
				// counters.
				OnLineGetRmbMgr.Instance.mCondition2Info.AddVideos(1, GameTime.GameClock.NowTime);
				UpdateFrameUI2();
			});
		});
	}

	private void UpdateFrameUI2()
	{
		// For example, 12 videos today shows "12/30".
		Condition1.text = OnLineGetRmbMgr.Instance.mCondition2Info.TodayCompleteVideos + "/" + OnLineGetRmbMgr.Instance.mCondition2Info.TodayVideoMax;
		COndition2.text = OnLineGetRmbMgr.Instance.mCondition2Info.HadSigninDays + "/" + OnLineGetRmbMgr.Instance.mCondition2Info.mTargetDays;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		IsShowTipFrame(isShow: false);
		UpdateFrameUI2();
		Frame1.ShowCanvasGroup();
		Frame2.HideCanvasGroup();
		UmengDisMgr.Instance.CountOnNumber("zxlq_show");
	}
}
