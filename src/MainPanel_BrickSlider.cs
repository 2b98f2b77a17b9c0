using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel_BrickSlider : MonoBehaviour
{
	public Image SliderImage;
	public Transform SliderTipPoint;
	public Transform RedIcon;
	public Transform OrnamentIcon;

	const float UpdateTime = 0.1f;

	RectTransform mSliderRect;
	RectTransform mSliderTipPointRect;
	RectTransform mRedIconRect;
	RectTransform mOrnametIconRect;

	void Start()
	{
		mSliderRect = SliderImage.GetComponent<RectTransform>();
		mSliderTipPointRect = SliderTipPoint.GetComponent<RectTransform>();
		mRedIconRect = RedIcon.GetComponent<RectTransform>();
		mOrnametIconRect = OrnamentIcon.GetComponent<RectTransform>();
		ListenBuildingSchdule();
        UpateAllSchuleInfo();
        Observable.Interval(TimeSpan.FromSeconds(UpdateTime)).Subscribe(_ =>
	   {
		   UpdateSliderPoint();
		   UpdateShowIcon(SliderImage.fillAmount);
	   }).AddTo(this);
	}

	void UpdateSliderPoint()
	{
		float targer = (float)GetTipPointRectX(SliderImage.fillAmount);
		if (mSliderTipPointRect.anchoredPosition.x == targer)
		{
			return;
		}
		mSliderTipPointRect.DOAnchorPosX(targer,UpdateTime).SetEase(Ease.Linear);
	}

    const float mRotio = 0.01f;

	double GetTipPointRectX(float nowSliderValue)
	{
		return mSliderRect.sizeDelta.x * (0.5) * (-1) + mSliderRect.sizeDelta.x * nowSliderValue ;
	}

	void ListenBuildingSchdule()
	{
		Singlton<GameBuildingMgr>.Instance.BuildingSchdule.Subscribe(value => 
		{
			if(value <= 0)
			{
				UpateAllSchuleInfo();
			}
		}).AddTo(this);
	}

	List<float> mList_AllSchdule = new List<float>(10);
    List<float> mList_OrnameSchdule = new List<float>(10);
    List<float> mList_OtherSchdle = new List<float>(10);

	Dictionary<float, bool> mDic_SchduleIsShow = new Dictionary<float, bool>(10);

	void UpateAllSchuleInfo()
    {
		this.GetPlayingOrnamentTipSchudle();
       this.GetPlayingLevelShculeRedSchule();
		this.mList_AllSchdule.Clear();
		foreach (var item in this.mList_OrnameSchdule)
        {
			this.mList_AllSchdule.Add(item);
        }
		foreach (var item in this.mList_OtherSchdle)
        {
			this.mList_AllSchdule.Add(item);
        }
        this.mList_AllSchdule.Sort();
     }

	void UpdateShowIcon( float nowValue)
	{
		nowValue = nowValue * 100;
		float mShow = 0;
		foreach (var item in this.mList_AllSchdule)
		{
			if(nowValue< item)
			{
				mShow = item;
				break;
			}
		}
		if (GameDataMgr.Simple.Data.GuideNowStep >= 15)
		{
			if (mList_OrnameSchdule.Contains(mShow))
			{
				UIExtension.ShowCanvasGroup(OrnamentIcon);
				UIExtension.HideCanvasGroup(RedIcon);

				var targer = (float)GetTipPointRectX(mShow * mRotio);
				if (mOrnametIconRect.anchoredPosition.x != targer)
				{
					mOrnametIconRect.anchoredPosition = new Vector2(targer, mOrnametIconRect.anchoredPosition.y);
				}
			}
			else if (mList_OtherSchdle.Contains(mShow))
			{
				UIExtension.ShowCanvasGroup(RedIcon);
				UIExtension.HideCanvasGroup(OrnamentIcon);

				var targer = (float)GetTipPointRectX(mShow * mRotio);
				if (mRedIconRect.anchoredPosition.x != targer)
				{
					mRedIconRect.anchoredPosition = new Vector2(targer, mRedIconRect.anchoredPosition.y);
				}
			}
			else
			{
				UIExtension.HideCanvasGroup(RedIcon);
				UIExtension.HideCanvasGroup(OrnamentIcon);
			}
		}
		else
		{
			UIExtension.HideCanvasGroup(RedIcon);
			UIExtension.HideCanvasGroup(OrnamentIcon);
		}
	}

	void GetPlayingLevelShculeRedSchule()
	{
		mList_OtherSchdle.Clear();
		for (int i = 1; i < 10; i++)
		{
			var mValue = i * 10;
			if (!mList_OrnameSchdule.Contains(mValue))
			{
				mList_OtherSchdle.Add(mValue);
			}
		}
	}


	void GetPlayingOrnamentTipSchudle()
    {
		mList_OrnameSchdule.Clear();
		var mMapSchedles = GameObject.FindObjectsOfType<MapSchduelListen>();
		foreach (var item in mMapSchedles)
		{
			if (!this.mList_OrnameSchdule.Contains(item.MUIShowInfo.SchduleValue))
			{
				this.mList_OrnameSchdule.Add(item.MUIShowInfo.SchduleValue);
			}
		}
	}
}
