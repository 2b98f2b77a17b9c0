/*
 * A lazily created singleton that counts online seconds toward 28800, counting at most 3600 per
 * day, and saves them under one key. Creating it loads the data, moves a finished day into the
 * total, and starts a half-second interval. That interval rebuilds today's seconds from real time,
 * republishes RunTimeStr and saves. The nested Condition2Info tracks today's rewarded videos and a
 * streak of sign-in days under a second key. Both loads read GameClock.NowTime, so day checks use
 * server time only if the clock has loaded before Instance is first used.
 */
using System;
using BayatGames.SaveGamePro;
using UniRx;
using UnityEngine;

public class OnLineGetRmbMgr
{
	public class Data
	{
		public DateTime TodayStartTime;

		/// <summary>
		/// Capped at ToDayMaxSeconds by UpdateRunTimeStr.
		/// </summary>
		public int TodayRunSeconds;

		/// <summary>
		/// Sum of all earlier days. It grows only when LoadData sees a new day.
		/// </summary>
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
			mConditionData = SaveGame.Load<ConditioData>(Key);
			if (mConditionData == null)
			{
				mConditionData = new ConditioData(nowTime);
			}
			else
			{
				// If the gap between the day of the last sign-in and today is over one day, the
				// record is replaced and the days and videos reset. For example, a gap of 2 resets
				// it, and a gap of 1 keeps it.
				if (mConditionData.SigninDays > 0)
				{
					DateTime timeSpan_day = TimeExtension.GetTimeSpan_day(mConditionData.LastUpdateSigninTime);
					if ((TimeExtension.GetTimeSpan_day(nowTime) - timeSpan_day).TotalDays > 1.0)
					{
						mConditionData = new ConditioData(nowTime);
					}
				}
				// A new day clears the video count and the sign-in flag, but keeps SigninDays.
				if (!TimeExtension.IsSameDay(mConditionData.TodayFriseEnterTime, nowTime))
				{
					mConditionData.CompleteVidoes = 0;
					mConditionData.TodayIsUpdateSignIn = false;
					mConditionData.TodayFriseEnterTime = nowTime;
				}
			}
			// Saves even when nothing changed.
			SaveData();
		}

		public void SaveData()
		{
			SaveGame.Save(Key, mConditionData);
		}

		public void CleanData()
		{
			SaveGame.Delete(Key);
			LoadData();
		}

		public void AddVideos(int addvalue, DateTime nowTime)
		{
			mConditionData.CompleteVidoes += addvalue;
			// Once the count reaches TodayVideoMax, every later call sends the analytics event,
			// but the flag below lets the sign-in happen once per day. For example, 29 to 30 signs
			// in, and 30 to 31 only sends the event.
			if (TodayVideosIsArrive)
			{
				UmengDisMgr.Instance.CountOnPeoples("zxlq_extra", OnLineGetRmbMgr.Instance.mCondition2Info.HadSigninDays.ToString());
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

	/// <summary>
	/// For example, 25200 earlier seconds plus 3600 today gives 28800, which meets AllMaxSeconds.
	/// </summary>
	public int AllRunSeconds => mData.LastDayRunAllSeconds + mData.TodayRunSeconds;

	public bool IsArriveTarget => mData.LastDayRunAllSeconds + mData.TodayRunSeconds >= AllMaxSeconds;

	public Condition2Info mCondition2Info { get; private set; }

	public OnLineGetRmbMgr()
	{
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
		mData = SaveGame.Load<Data>(DataKey);
		if (mData == null)
		{
			mData = new Data();
			mData.TodayStartTime = nowTime;
		}
		else if (!TimeExtension.IsSameDay(nowTime, mData.TodayStartTime))
		{
			// Only one rollover happens per load, and it runs only at construction or CleanData,
			// so a session that crosses midnight keeps adding to the same day.
			mData.LastDayRunAllSeconds += mData.TodayRunSeconds;
			mData.TodayRunSeconds = 0;
			mData.TodayStartTime = nowTime;
		}
		SaveData();
	}

	public void SaveData()
	{
		SaveGame.Save(DataKey, mData);
	}

	/// <summary>
	/// Static, so touching Instance here may build the manager first. In play mode the counting
	/// baseline is reset, so the running interval continues from the cleared data.
	/// </summary>
	public static void CleanData()
	{
		SaveGame.Delete(DataKey);
		Instance.mCondition2Info.CleanData();
		if (Application.isPlaying)
		{
			Instance.LoadData();
			Instance.mStartGameTodayRunSeconds = Instance.mData.TodayRunSeconds;
			Instance.mRealRunTimeOffset = (int)Time.realtimeSinceStartup;
		}
	}

	private void StartRun()
	{
		// The saved seconds and the whole-second realtime at this moment form the baseline for the
		// interval below.
		mStartGameTodayRunSeconds = mData.TodayRunSeconds;
		mRealRunTimeOffset = (int)Time.realtimeSinceStartup;
		UpdateRunTimeStr();
		Observable.Interval(TimeSpan.FromSeconds(0.5)).Subscribe(delegate
		{
			// Stops updating once today reaches 3600. For example, starting at 3000 at realtime
			// 100, realtime 701 computes 3601, UpdateRunTimeStr clamps it to 3600, and later ticks
			// skip.
			if (mData.TodayRunSeconds != ToDayMaxSeconds)
			{
				mData.TodayRunSeconds = mStartGameTodayRunSeconds + (int)Time.realtimeSinceStartup - mRealRunTimeOffset;
				UpdateRunTimeStr();
				SaveData();
			}
		});
	}

	private void UpdateRunTimeStr()
	{
		// Clamping here keeps today's seconds from 0 to 3600, which the equality check in the
		// interval relies on.
		mData.TodayRunSeconds = Mathf.Clamp(mData.TodayRunSeconds, 0, ToDayMaxSeconds);
		if (mData.LastDayRunAllSeconds + mData.TodayRunSeconds >= AllMaxSeconds)
		{
			// Once the total reaches AllMaxSeconds, the time string is replaced by TargetStr.
			RunTimeStr.Value = TargetStr;
		}
		else
		{
			RunTimeStr.Value = TimeExtension.Second_TransFrom_Math(mData.LastDayRunAllSeconds + mData.TodayRunSeconds, true, 3);
		}
	}
}
