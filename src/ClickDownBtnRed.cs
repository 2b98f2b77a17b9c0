using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ClickDownBtnRed : MonoBehaviour
{
	public static ClickDownBtnRed Instance;
	public Image SliderVaue;
    public Text SliderText;

	public Transform RedTip;
	public ReactiveProperty<bool> IsShowRed = new ReactiveProperty<bool>(false);
	public ReactiveProperty<bool> IsShowSchdule = new ReactiveProperty<bool>(false);

	float GetSliderValue
	{ 
		get
		{
			return PlayerPrefs.GetFloat(mSliderValueKey, 0);
		}
		set
		{
			PlayerPrefs.SetFloat(mSliderValueKey, value);
		}
	}

	void Awake()
	{
		Instance = this;
	}

	const string mSliderValueKey = "ClickDownBtnRed_localkey";
	const float mClickOnceAddValue = 0.25f;
	const float mOnceAddValueTime = 0.3f;

	const float mDelayTimeReset = 1;

	void Start()
	{
		SliderVaue.fillAmount = 0;
		SliderText.text = "0.00%";
		UpdateSliderInfo(GetSliderValue);
		IsShowRed.Subscribe(value =>
		{
			if (value)
			{
				IsShowRed.Value = false;
				float rewardValue = Singlton<MainGame>.Instance.GetGameRedRmb(Singlton<MainGame>.Instance.HaveRmb.Value);
				var mData = new RedpanelV2.Data(RedpanelV2.PanelShowType.One,
					RedpanelV2.TwoPanelBtnShowType.BtnInfo0,
					rewardValue,
					(RedpanelV2 mpanel, RedpanelV2.PanelClickBtn mbtnClick) =>
					{
						switch(mbtnClick)
						{
							case RedpanelV2.PanelClickBtn.One_CloseBtn:
								{
									UIPanelManager.Instance.PopPanel();
                                    GameAdControl.Instance.ShowIntAd("grhbclose_half");
                                }
								break;
                            case RedpanelV2.PanelClickBtn.One_OpenBtn:
                                {
									UmengDisMgr.Instance.CountOnNumber("upgrade_click");
									GameAdControl.Instance.ShowRwAd("level_up_gr_video",()=>
									{
										GameAdControl.Instance.ShowIntAd("grhbopen_half");
										mpanel.OnePanelIsShow(false);
										mpanel.TwoPanelIsShow(true,true);
									});
                                }
								break;
							case RedpanelV2.PanelClickBtn.Two_CloseBtn:
								{
									UIPanelManager.Instance.PopPanel();
                                    Singlton<MainGame>.Instance.UpdateGameRmb(rewardValue);
									UmengDisMgr.Instance.CountOnNumber("upgrade_get");
                                    }
								break;
							case RedpanelV2.PanelClickBtn.Two_GetBtn:
								{
									UIPanelManager.Instance.PopPanel();
									Singlton<MainGame>.Instance.UpdateGameRmb(rewardValue);
									UmengDisMgr.Instance.CountOnNumber("upgrade_get");
                                }
								break;
						}
					});
				UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, mData);
				UmengDisMgr.Instance.CountOnNumber("upgrade_hb");
			}
		});

		IsShowSchdule.Subscribe(value =>
		{
			if (value)
			{
				UIExtension.ShowCanvasGroup(transform);
			}
			else
			{
				UIExtension.HideCanvasGroup(transform);
			}
		});
	}

	public void AddClicks()
	{
		GetSliderValue += mClickOnceAddValue;
		UpdateSliderInfo(GetSliderValue);
	}

	public void AddClicks(int lv)
	{
		if (GameDataMgr.Simple.Data.GuideNowStep < 15)
		{
			return;
		}
        float mAddvalue = 0;
		if (lv <= 10)
		{
			mAddvalue = 0.12f;
		}
		else if (lv <= 30)
		{
			mAddvalue = 0.16f;
		}
		else if (lv <= 50)
		{
			mAddvalue = mClickOnceAddValue;
		}
		else if (lv <= 70)
		{
			mAddvalue = 0.34f;
		}
		else
		{
			mAddvalue = 0.5f;
		}
		GetSliderValue += mAddvalue;
		UpdateSliderInfo(GetSliderValue);
	}

	void UpdateSliderInfo(float nowSliderValue)
	{
		if (GameDataMgr.Simple.Data.GuideNowStep < 15)
		{
			return;
		}
		nowSliderValue = Mathf.Clamp(nowSliderValue,0,1);
		SliderVaue.DOFillAmount(nowSliderValue,mOnceAddValueTime).SetEase(Ease.Linear).OnUpdate(()=> { SliderText.text = string.Format("{0}%",(SliderVaue.fillAmount*100).ToString("00.00")); }).OnComplete(()=> 
		{
			if(nowSliderValue >= 1)
			{
				Observable.Timer(TimeSpan.FromSeconds(mDelayTimeReset)).Subscribe(_ => 
				{
					GetSliderValue = 0;
					UpdateSliderInfo(GetSliderValue);
				}).AddTo(this);
				IsShowRed.Value = true;
			}
		});
		var mRt = SliderVaue.GetComponent<RectTransform>();
		RectTransform mRedTipRt = RedTip.GetComponent<RectTransform>();
		double sizeX = mRt.sizeDelta.x * (0.5) * (-1) + mRt.sizeDelta.x * SliderVaue.fillAmount;
		double sizeXNow = mRt.sizeDelta.x * (0.5) * (-1) + mRt.sizeDelta.x * nowSliderValue;
		mRedTipRt.anchoredPosition = new Vector2((float)sizeX, mRedTipRt.anchoredPosition.y);
		mRedTipRt.DOAnchorPosX((float)sizeXNow,mOnceAddValueTime).SetEase(Ease.Linear).OnComplete(() => 
		{  
		});  
    }
}
