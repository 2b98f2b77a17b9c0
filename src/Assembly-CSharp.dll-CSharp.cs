using System;
using System.Collections.Generic;
using BayatGames.SaveGamePro;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main-screen button showing the online timer text and opening the online reward panel.
/// </summary>
public class MainPanel_OnLineIcon : MonoBehaviour
{
	public Button EnterBtn;

	public Text CountTime;

	public void Start()
	{
		EnterBtn.ButtonAddListener(delegate
		{
			UIPanelManager.Instance.PushPanel(PanelType.OnLineGetRmbPanel, false);
		});
		OnLineGetRmbMgr.Instance.RunTimeStr.Subscribe(delegate(string value)
		{
			CountTime.text = value;
		}).AddTo(this);
	}
}
/// <summary>
/// Progress icon whose fill animates toward the next withdraw amount and switches to a complete
/// state at 1.
/// </summary>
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

	private float mSchduleOldValue;

	public static SchduleIcon instance;

	private float mTargetValue;

	private void Awake()
	{
		// The last icon to awaken becomes the static instance.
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
			// Progress that went down, or any change before guide step 15, updates at once. A rise
			// waits for the effect to finish first.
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
		// The old value is stored only after the tween starts, so the next update animates from
		// here.
		mSchduleOldValue = value;
	}

	private void UpdateShcudle(float startValue, float targetValue)
	{
		// The fill is reset to the old value so the tween always runs from the previous progress
		// to the new one.
		Icon.fillAmount = startValue;
		Icon.DOFillAmount(targetValue, 1f).SetEase(Ease.Linear).OnComplete(delegate
		{
			IsShowRunning(targetValue);
		});
	}

	private void IsShowRunning(float value)
	{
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
		float num = 0f;
		// This shows the first entry not yet withdrawn, in dictionary order, or 0 if every entry
		// is withdrawn.
		foreach (KeyValuePair<string, WithdrawInfo> mDic_WithdrawInfoDatum in GameDataMgr.Complex.Data.mDic_WithdrawInfoData)
		{
			if (!mDic_WithdrawInfoDatum.Value.IsWithdrawed)
			{
				num = mDic_WithdrawInfoDatum.Value.value;
				break;
			}
		}
		mTargetValue = num;
		TargetValue.text = $"{num.ToString("0.00")}元";
		CompleteText.text = "可提现:" + mTargetValue + "元";
	}
}
/// <summary>
/// Map screen that reveals built buildings and scrolls its content to the building being made.
/// </summary>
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
		for (int i = 0; i < BuildParent.childCount - 1; i++)
		{
			allCloud[i] = BuildParent.Find("AllCloud").GetChild(i);
		}
		CloseBtn.ButtonAddListener(delegate
		{
			CloseBtnClick();
		});
		for (int j = 0; j < GameDataMgr.Complex.Data.mDic_BuildingInfo.Count; j++)
		{
			// Child j holds building j, and building names are looked up 1-based.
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
			if (i >= GameDataMgr.Complex.Data.mDic_BuildingInfo.Count)
			{
				continue;
			}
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
		int num = Singlton<MainGame>.Instance.MakingLevel.Value;
		// The level is capped at 29, so Points[num - 1] reaches index 28 at most. A level below 1
		// would give a negative index.
		if (num >= 30)
		{
			num = 29;
		}
		// Setting null first makes the property emit even when the same point is assigned again.
		// The subscriber ignores null.
		ViewChangeHourse.Value = null;
		ViewChangeHourse.Value = MAutoMoveView.Points[num - 1];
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
		// Only particles active right now are recorded, so ResumeEffect turns back on just those.
		mShowEffectList.Clear();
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
		foreach (GameObject mShowEffect in mShowEffectList)
		{
			mShowEffect.gameObject.SetActive(value: true);
		}
		mShowEffectList.Clear();
	}

	private void InitView()
	{
		int width = Screen.width;
		int num = MAutoMoveView.Points.Length;
		mDic_Hourse_Pos = new Dictionary<Transform, float>(num);
		for (int i = 0; i < num; i++)
		{
			Transform transform = MAutoMoveView.Points[i];
			float value = 0f;
			RectTransform component = transform.GetComponent<RectTransform>();
			// The content is shifted so the point sits half a screen further from centre. For
			// example, width 1080 and x 600 give -1140, and x -300 gives 840.
			if (component.anchoredPosition.x > 0f)
			{
				value = (component.anchoredPosition.x + (float)width * 0.5f) * -1f;
			}
			else
			{
				value = (component.anchoredPosition.x - (float)width * 0.5f) * -1f;
			}
			mDic_Hourse_Pos.Add(transform, value);
		}
		ViewChangeHourse.Subscribe(delegate(Transform value)
		{
			if (!(value == null))
			{
				AutoMoveView(value);
			}
		}).AddTo(this);
	}

	private void AutoMoveView(Transform changingHouser)
	{
		if (!mDic_Hourse_Pos.ContainsKey(changingHouser))
		{
			IDebug.LogWarning("当前设定的对象不符合规范");
		}
		else
		{
			MAutoMoveView.Content.GetComponent<RectTransform>().DOAnchorPosX(mDic_Hourse_Pos[changingHouser], 0.5f).SetEase(Ease.OutQuad);
		}
	}
}
/// <summary>
/// Lazily created singleton tracking online seconds per day and in total, plus the daily video and
/// streak conditions.
/// </summary>
public class OnLineGetRmbMgr
{
	public class Data
	{
		public DateTime TodayStartTime;

		public int TodayRunSeconds;

		public int LastDayRunAllSeconds;

		public Data()
		{
			TodayRunSeconds = 0;
			LastDayRunAllSeconds = 0;
		}
	}

	public class Condition2Info
	{
		public class ConditioData
		{
			public int CompleteVidoes;

			public int SigninDays;

			public bool TodayIsUpdateSignIn;

			public DateTime TodayFriseEnterTime;

			public DateTime LastUpdateSigninTime;

			public ConditioData(DateTime nowTime)
			{
				TodayFriseEnterTime = nowTime;
				LastUpdateSigninTime = nowTime;
				TodayIsUpdateSignIn = false;
			}
		}

		private const string Key = "OnLineGetRmbMgr_Condition2Info_key";

		private ConditioData mConditionData;

		public int TodayVideoMax { get; } = 30;


		public int mTargetDays { get; } = 30;


		public int TodayCompleteVideos => mConditionData.CompleteVidoes;

		public bool TodayVideosIsArrive => mConditionData.CompleteVidoes >= TodayVideoMax;

		public int HadSigninDays => mConditionData.SigninDays;

		public Condition2Info()
		{
			LoadData();
		}

		public void LoadData()
		{
			DateTime nowTime = GameTime.GameClock.NowTime;
			// No saved entry yields null, which starts fresh data dated now.
			mConditionData = SaveGame.Load<ConditioData>("OnLineGetRmbMgr_Condition2Info_key");
			if (mConditionData == null)
			{
				mConditionData = new ConditioData(nowTime);
			}
			else
			{
				if (mConditionData.SigninDays > 0)
				{
					DateTime timeSpan_day = TimeExtension.GetTimeSpan_day(mConditionData.LastUpdateSigninTime);
					// The streak survives only if the last qualifying day was yesterday or today.
					// For example, a gap from day 10 to day 12 is 2 days, so all progress resets,
					// including SigninDays.
					if ((TimeExtension.GetTimeSpan_day(nowTime) - timeSpan_day).TotalDays > 1.0)
					{
						mConditionData = new ConditioData(nowTime);
					}
				}
				// On a new day, the video count and the once-per-day sign-in flag reset, but the
				// streak does not.
				if (!TimeExtension.IsSameDay(mConditionData.TodayFriseEnterTime, nowTime))
				{
					mConditionData.CompleteVidoes = 0;
					mConditionData.TodayIsUpdateSignIn = false;
					mConditionData.TodayFriseEnterTime = nowTime;
				}
			}
			SaveData();
		}

		public void SaveData()
		{
			SaveGame.Save("OnLineGetRmbMgr_Condition2Info_key", mConditionData);
		}

		public void CleanData()
		{
			SaveGame.Delete("OnLineGetRmbMgr_Condition2Info_key");
			LoadData();
		}

		public void AddVideos(int addvalue, DateTime nowTime)
		{
			mConditionData.CompleteVidoes += addvalue;
			if (TodayVideosIsArrive)
			{
				UmengDisMgr.Instance.CountOnPeoples("zxlq_extra", OnLineGetRmbMgr.Instance.mCondition2Info.HadSigninDays.ToString());
				// The flag makes the streak rise at most once per day. The event above still fires
				// for every video once the daily count reaches the maximum.
				if (!mConditionData.TodayIsUpdateSignIn)
				{
					mConditionData.TodayIsUpdateSignIn = true;
					TodaySignin(nowTime);
				}
			}
			SaveData();
		}

		public void TodaySignin(DateTime mSigninTime)
		{
			mConditionData.SigninDays++;
			mConditionData.LastUpdateSigninTime = mSigninTime;
		}
	}

	private static OnLineGetRmbMgr mInstance;

	public const string DataKey = "OnlineGetRmbMgr_key";

	public Data mData;

	public ReactiveProperty<string> RunTimeStr = new ReactiveProperty<string>();

	private static string TargetStr = "已满";

	public const int ToDayMaxSeconds = 3600;

	public const int AllMaxSeconds = 28800;

	private int mStartGameTodayRunSeconds;

	private int mRealRunTimeOffset;

	public static OnLineGetRmbMgr Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new OnLineGetRmbMgr();
			}
			return mInstance;
		}
	}

	public int AllRunSeconds => mData.LastDayRunAllSeconds + mData.TodayRunSeconds;

	/// <summary>
	/// Matches AllRunSeconds &gt;= 28800.
	/// </summary>
	public bool IsArriveTarget => mData.LastDayRunAllSeconds + mData.TodayRunSeconds >= 28800;

	public Condition2Info mCondition2Info { get; private set; }

	public OnLineGetRmbMgr()
	{
		// LoadData must run before StartRun, because StartRun reads TodayRunSeconds as its base.
		LoadData();
		StartRun();
		mCondition2Info = new Condition2Info();
	}

	public void Init()
	{
	}

	private void LoadData()
	{
		DateTime nowTime = GameTime.GameClock.NowTime;
		mData = SaveGame.Load<Data>("OnlineGetRmbMgr_key");
		if (mData == null)
		{
			mData = new Data();
			mData.TodayStartTime = nowTime;
		}
		else if (!TimeExtension.IsSameDay(nowTime, mData.TodayStartTime))
		{
			// The day rollover happens only on load. Yesterday's seconds move into the running
			// total, and today starts from zero.
			mData.LastDayRunAllSeconds += mData.TodayRunSeconds;
			mData.TodayRunSeconds = 0;
			mData.TodayStartTime = nowTime;
		}
		SaveData();
	}

	public void SaveData()
	{
		SaveGame.Save("OnlineGetRmbMgr_key", mData);
	}

	public static void CleanData()
	{
		SaveGame.Delete("OnlineGetRmbMgr_key");
		Instance.mCondition2Info.CleanData();
		// Saved data is only reloaded while playing. Accessing Instance may create the manager
		// first.
		if (Application.isPlaying)
		{
			Instance.LoadData();
			Instance.mStartGameTodayRunSeconds = Instance.mData.TodayRunSeconds;
			Instance.mRealRunTimeOffset = (int)Time.realtimeSinceStartup;
		}
	}

	private void StartRun()
	{
		mStartGameTodayRunSeconds = mData.TodayRunSeconds;
		mRealRunTimeOffset = (int)Time.realtimeSinceStartup;
		UpdateRunTimeStr();
		Observable.Interval(TimeSpan.FromSeconds(0.5)).Subscribe(delegate
		{
			// Once today's time is clamped to exactly 3600, this tick stops recomputing and
			// saving, so the day stays full.
			if (mData.TodayRunSeconds != 3600)
			{
				// Today's total is the value saved when this session started plus real seconds
				// elapsed since then. For example, 1000 saved, offset 20 and realtimeSinceStartup
				// 80 give 1060.
				mData.TodayRunSeconds = mStartGameTodayRunSeconds + (int)Time.realtimeSinceStartup - mRealRunTimeOffset;
				UpdateRunTimeStr();
				SaveData();
			}
		});
	}

	private void UpdateRunTimeStr()
	{
		// Each day adds at most one hour, so the 28800-second total needs at least eight days of
		// play.
		mData.TodayRunSeconds = Mathf.Clamp(mData.TodayRunSeconds, 0, 3600);
		if (mData.LastDayRunAllSeconds + mData.TodayRunSeconds >= 28800)
		{
			RunTimeStr.Value = TargetStr;
		}
		else
		{
			RunTimeStr.Value = TimeExtension.Second_TransFrom_Math(mData.LastDayRunAllSeconds + mData.TodayRunSeconds, true, 3);
		}
	}
}
/// <summary>
/// Panel showing online progress toward 28800 seconds, the video and streak counts, and the
/// withdraw frame.
/// </summary>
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
			// Fill is the total seconds over 28800. For example, 14400 gives 0.5.
			SliderValue.fillAmount = (float)OnLineGetRmbMgr.Instance.AllRunSeconds / 28800f;
			int nowHourse = OnLineGetRmbMgr.Instance.AllRunSeconds / 3600;
			int num = OnLineGetRmbMgr.Instance.AllRunSeconds % 3600;
			// This fires when the total is an exact multiple of an hour, including zero.
			if (num == 0)
			{
				UmengDisMgr.Instance.CountOnPeoples("level_online", nowHourse.ToString());
			}
		}).AddTo(this);
		WithdrawGetBtn.ButtonAddListener(WithdrawBtnClick);
		BtnSetting();
	}

	private void WithdrawBtnClick()
	{
		// The flag blocks repeat clicks until the one-second timer clears it.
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
				OnLineGetRmbMgr.Instance.mCondition2Info.AddVideos(1, GameTime.GameClock.NowTime);
				UpdateFrameUI2();
			});
		});
	}

	private void UpdateFrameUI2()
	{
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
