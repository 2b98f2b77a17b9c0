/*
 * Shows withdraw progress as a fill image that animates from the last drawn value to the new one,
 * next to the first amount not yet withdrawn in saved data. Start draws the current NowRedSchdule
 * value, then subscribes to later changes, with Skip(1) so that initial value is not drawn twice.
 * After guide step 15, a rise first plays a flow effect between two points and only updates when
 * that effect finishes. Clicking the button opens the withdraw panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SchduleIcon : MonoBehaviour
{
	public Button ClickBtn;

	public Image Icon;

	public Text TargetValue;

	public Transform Complete;

	public Text CompleteText;

	public Transform Running;

	public Transform StartPoint;

	public Transform EndPoint;

	/// <summary>
	/// Last drawn progress, used both as the tween's start and to tell a drop from a rise.
	/// </summary>
	private float mSchduleOldValue;

	public static SchduleIcon instance;

	private float mTargetValue;

	private void Awake()
	{
		// The most recently awakened icon becomes the static instance.
		instance = this;
	}

	private void Start()
	{
		ClickBtn.ButtonAddListener(delegate
		{
			UIPanelManager.Instance.PushPanel(PanelType.WithdrawPanel);
		});
		Complete.HideCanvasGroup();
		UpdateInfo(Singlton<Withdraw_RedSchduleMgr>.Instance.NowRedSchdule.Value);
		Singlton<Withdraw_RedSchduleMgr>.Instance.NowRedSchdule.Skip(1).Subscribe(delegate(float value)
		{
			// Drops, and any change before guide step 15, redraw at once; otherwise the value is
			// applied only in the effect's completion callback.
			if (mSchduleOldValue > value || GameDataMgr.Simple.Data.GuideNowStep < 15)
			{
				UpdateInfo(value);
			}
			else
			{
				Singlton<MainGame>.Instance.ShowLiuguangEffect(StartPoint.position, EndPoint.position, delegate
				{
					UpdateInfo(value);
				});
			}
		}).AddTo(this);
	}

	public void UpdateInfo(float value)
	{
		UpdateWithdrawValue();
		UpdateShcudle(mSchduleOldValue, value);
		// Stored after the tween starts, so the next update animates from this value.
		mSchduleOldValue = value;
	}

	private void UpdateShcudle(float startValue, float targetValue)
	{
		Icon.fillAmount = startValue;
		Icon.DOFillAmount(targetValue, 1f).SetEase(Ease.Linear).OnComplete(delegate
		{
			// Running and Complete switch only after the one-second tween ends.
			IsShowRunning(targetValue);
		});
	}

	private void IsShowRunning(float value)
	{
		// A value of 1 or more counts as complete.
		if (value >= 1f)
		{
			Running.HideCanvasGroup();
			Complete.ShowCanvasGroup();
		}
		else
		{
			Running.ShowCanvasGroup();
			Complete.HideCanvasGroup();
		}
	}

	private void UpdateWithdrawValue()
	{
		float targetValue = 0f;
		// Takes the first entry in dictionary enumeration order that is not withdrawn, and keeps 0
		// when every entry is withdrawn.
		foreach (KeyValuePair<string, WithdrawInfo> item in GameDataMgr.Complex.Data.mDic_WithdrawInfoData)
		{
			if (!item.Value.IsWithdrawed)
			{
				targetValue = item.Value.value;
				break;
			}
		}
		mTargetValue = targetValue;
		TargetValue.text = $"{targetValue.ToString("0.00")}元";
		CompleteText.text = "可提现:" + mTargetValue + "元";
	}
}
