/*
 * Drives the map screen of buildings. InitView works out one scroll offset per point and
 * subscribes to ViewChangeHourse, so every non-null value tweens the content to that offset.
 * OnEnter refreshes the building items and scrolls to the point of the current making level.
 * OnPause hides the particle effects that are showing, and OnSume brings back exactly those.
 * OnExit hides the build markers, shows an interstitial ad and switches the music back.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MapPanel : BasePanel
{
	[Serializable]
	public class AutoMoveViewInfo
	{
		public Transform Content;

		public Transform[] Points;
	}

	public Button CloseBtn;

	public Transform BuildParent;

	public Transform[] allCloud;

	public AutoMoveViewInfo MAutoMoveView;

	private Dictionary<Transform, float> mDic_Hourse_Pos;

	private List<GameObject> mShowEffectList = new List<GameObject>(10);

	public ReactiveProperty<Transform> ViewChangeHourse = new ReactiveProperty<Transform>(null);

	protected override void MAwake()
	{
		base.MAwake();
		// Runs childCount - 1 times, one per building child, and excludes the AllCloud container
		// itself. allCloud must have at least that many slots.
		for (int i = 0; i < BuildParent.childCount - 1; i++)
		{
			allCloud[i] = BuildParent.Find("AllCloud").GetChild(i);
		}
		CloseBtn.ButtonAddListener(delegate
		{
			CloseBtnClick();
		});
		// Names only the first N children, where N is the building count. BuildName takes a level
		// that starts at 1.
		for (int j = 0; j < GameDataMgr.Complex.Data.mDic_BuildingInfo.Count; j++)
		{
			BuildParent.GetChild(j).GetChild(0).Find("nameText")
				.GetComponentInChildren<Text>()
				.text = Singlton<GetDataMgr>.Instance.BuildName(j + 1);
		}
	}

	public void CloseBtnClick()
	{
		UIPanelManager.Instance.PopPanel();
		Singlton<MainGame>.Instance.EnterCleanScense();
	}

	public void RefreshMap()
	{
		for (int i = 0; i < BuildParent.childCount; i++)
		{
			// Children beyond the building count are skipped, so they keep their cloud and their
			// disabled item.
			if (i >= GameDataMgr.Complex.Data.mDic_BuildingInfo.Count)
			{
				continue;
			}
			// Any exception for a child is swallowed. The remaining steps for that child are
			// skipped, and the loop moves on to the next child.
			try
			{
				allCloud[i].gameObject.SetActive(value: false);
				BuildParent.GetChild(i).GetChild(0).GetComponent<BuildItem>()
					.enabled = true;
				BuildParent.GetChild(i).GetChild(0).GetComponent<BuildItem>()
					.LevelIndex = i + 1;
				BuildParent.GetChild(i).GetChild(0).GetComponent<BuildItem>()
					.canBuild.GetChild(1)
					.gameObject.SetActive(value: true);
				BuildParent.GetChild(i).GetChild(0).GetComponent<BuildItem>()
					.RefreshSelf();
				BuildParent.GetChild(i).GetChild(0).GetComponent<BuildItem>()
					.InitNmae();
			}
			catch
			{
			}
		}
	}

	private void Start()
	{
		InitView();
	}

	public override void OnEnter()
	{
		base.OnEnter();
		RefreshMap();
		UIMapMgr.Instance.MakeIndex.Value = GameDataMgr.Simple.MakingLevel;
		int level = Singlton<MainGame>.Instance.MakingLevel.Value;
		// The level is capped at 29, so Points[level - 1] reaches index 28 at most. A level below 1
		// would give a negative index.
		if (level >= 30)
		{
			level = 29;
		}
		// Setting null first makes sure subscribers are notified, because ReactiveProperty does
		// not notify when the same Transform is assigned again.
		ViewChangeHourse.Value = null;
		ViewChangeHourse.Value = MAutoMoveView.Points[level - 1];
		AudioController.Stop("BGM2");
		AudioPlay.Play("MapBgm");
		Singlton<MainGame>.Instance.IsShowAirbubbleCanvas(isShow: false);
	}

	public override void OnSume()
	{
		base.OnSume();
		ResumeEffect();
	}

	public override void OnPause()
	{
		base.OnPause();
		HideShowingEffect();
	}

	public override void OnExit()
	{
		base.OnExit();
		IDebug.Log("MAPEXIT" + GameDataMgr.Complex.Data.mDic_BuildingInfo.Count);
		// Undoes the marker that RefreshMap showed for each building child.
		for (int i = 0; i < BuildParent.childCount; i++)
		{
			if (i < GameDataMgr.Complex.Data.mDic_BuildingInfo.Count)
			{
				BuildParent.GetChild(i).GetChild(0).GetComponent<BuildItem>()
					.canBuild.GetChild(1)
					.gameObject.SetActive(value: false);
			}
		}
		GameAdControl.Instance.ShowIntAd("jz_half_int", isBanPin: false);
		AudioController.Stop("MapBgm");
		AudioPlay.Play("BGM2");
		Singlton<MainGame>.Instance.IsShowAirbubbleCanvas(isShow: true);
	}

	private void HideShowingEffect()
	{
		mShowEffectList.Clear();
		// Clears the list first, so only the effects that are active at this pause will be
		// restored.
		ParticleSystem[] componentsInChildren = base.transform.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particleSystem in componentsInChildren)
		{
			if (particleSystem.gameObject.activeSelf)
			{
				mShowEffectList.Add(particleSystem.gameObject);
				particleSystem.gameObject.SetActive(value: false);
			}
		}
	}

	private void ResumeEffect()
	{
		// Turns back on only the objects hidden by the last pause, then forgets them.
		foreach (GameObject mShowEffect in mShowEffectList)
		{
			mShowEffect.SetActive(value: true);
		}
		mShowEffectList.Clear();
	}

	private void InitView()
	{
		int width = Screen.width;
		int pointCount = MAutoMoveView.Points.Length;
		mDic_Hourse_Pos = new Dictionary<Transform, float>(pointCount);
		for (int i = 0; i < pointCount; i++)
		{
			Transform point = MAutoMoveView.Points[i];
			float value = 0f;
			RectTransform rect = point.GetComponent<RectTransform>();
			if (rect.anchoredPosition.x > 0f)
			{
				// For example, with width 1080, a point at x 300 gives -(300 + 540) = -840, and a
				// point at x -200 gives -(-200 - 540) = 740.
				value = (rect.anchoredPosition.x + width * 0.5f) * -1f;
			}
			else
			{
				value = (rect.anchoredPosition.x - width * 0.5f) * -1f;
			}
			mDic_Hourse_Pos.Add(point, value);
		}
		ViewChangeHourse.Subscribe(delegate(Transform value)
		{
			if (value != null)
			{
				AutoMoveView(value);
			}
		}).AddTo(this);
	}

	private void AutoMoveView(Transform changingHouser)
	{
		// A Transform that is not a known point moves nothing and only logs a warning, which
		// appears only if IDebug.IsOpenLog is set.
		if (!mDic_Hourse_Pos.ContainsKey(changingHouser))
		{
			IDebug.LogWarning("当前设定的对象不符合规范");
		}
		else
		{
			// Tweens the content's anchored X to the precomputed offset over 0.5 seconds with
			// OutQuad easing.
			MAutoMoveView.Content.GetComponent<RectTransform>().DOAnchorPosX(mDic_Hourse_Pos[changingHouser], 0.5f).SetEase(Ease.OutQuad);
		}
	}
}
