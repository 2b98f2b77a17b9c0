/*
 * Runs the temporary-worker button, with a fixed daily allowance of uses and a 180-second cooldown
 * after each one, both kept in a saved CoolingData record. Awake restores the record, resetting it
 * once a full day has passed since ResetTime, and works out the remaining cooldown. A per-second
 * interval then counts CoolingEndTime down, and a subscription swaps the countdown and tip icon. A
 * click, or the ad path, calls SuccessTemporary, which sets the worker state to Working, spends a
 * use, restarts the cooldown and saves.
 */
using BayatGames.SaveGamePro;
using UniRx;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TemporaryUIBtn : MonoBehaviour
{
    [Serializable]
    public class CoolingData
    {
        public DateTime EnterCoolingTime;
        public DateTime ResetTime;
        public int AllDurationTime;
        /// <summary>
        /// Default daily allowance for a fresh record.
        /// </summary>
        public int DayRemainTimes = 100;
    }

    public GameObject TemporaryUI;
    public Button ClickBtn;
    public ReactiveProperty<int> CoolingEndTime = new ReactiveProperty<int>();

    public Transform TipIcon;
    public Transform CountDown;
    public Text CountDownText;

    private const string mDataKey = "TemporaryUIBtnKey";

    private CoolingData mCoolingData;

    private int mDefaultCoolingTime = 180;
    private int mTemproraryWorierTime = 60;
    private int mOnceGiveTemprorarys = 15;
    private static TemporaryUIBtn Instance;

    void Awake()
    {
        Instance = this;



        mCoolingData = SaveGame.Load<CoolingData>(mDataKey);

        //当前时间
        if (mCoolingData == null)
        {
            mCoolingData = new CoolingData();

            mCoolingData.ResetTime = TimeExtension.GetTimeSpan_day(GameTime.GameClock.NowTime);
        }
        else
        {
            var mNowTime = GameTime.GameClock.NowTime;

            // Uses whole elapsed days, so a reset needs at least 24 hours since ResetTime. The
            // fresh record is saved only at the next dispatch.
            if ((mNowTime - mCoolingData.ResetTime).Days > 0)
            {
                mCoolingData = new CoolingData();
                mCoolingData.ResetTime = TimeExtension.GetTimeSpan_day(mNowTime);
            }
            else
            {
                if (mCoolingData.DayRemainTimes < 1)
                {
                    TemporaryUI.SetActive(false);
                }
                else
                {
                    var mEnterCoolingTime = mCoolingData.EnterCoolingTime;

                    // Remaining cooldown is elapsed time minus 180 s. After 50 s the offset is
                    // -130, so 130 s remain; after 200 s it is 20 and the timer reads 0.
                    int mOffsetTime = (int)(mNowTime - mEnterCoolingTime).TotalSeconds - mDefaultCoolingTime;
                    if (mOffsetTime < 0)
                    {
                        CoolingEndTime.Value = -mOffsetTime;
                    }
                    else
                    {
                        CoolingEndTime.Value = 0;
                    }
                }
            }
        }

        CoolingEndTime.Subscribe(value =>
        {
            // Zero or below shows the tip icon instead of the countdown.
            if (value < 1)
            {
                CountDown.HideCanvasGroup();
                TipIcon.ShowCanvasGroup();
            }
            else
            {
                CountDown.ShowCanvasGroup();
                TipIcon.HideCanvasGroup();
            }

            CountDownText.text = TimeExtension.Second_TransFrom_Math(value, 2);
        }).AddTo(this);

        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            // Stops recomputing once cooled down, so a value of 0 or below stays until the next
            // dispatch.
            if (CoolingEndTime.Value < 1)
                return;

            var mNowTime = GameTime.GameClock.NowTime;
            var mEnterCoolingTime = mCoolingData.EnterCoolingTime;

            // With the cooldown started at T, a check at T+179 gives 1 and one at T+180 gives 0.
            CoolingEndTime.Value = mDefaultCoolingTime - (int)(mNowTime - mEnterCoolingTime).TotalSeconds;
        }).AddTo(this);
    }

    void Start()
    {
        ButtonExtension.ButtonAddListener(ClickBtn, ClickBtnLogic);
    }

    public void ClickBtnLogic()
    {
        UmengDisMgr.Instance.CountOnNumber("part_timer_worker");

        //情况1,无次数
        if (mCoolingData.DayRemainTimes <= 0)
        {
            gameObject.SetActive(false);
            return;
        }


        if (CoolingEndTime.Value > 0) return;

        // At guide step 11 the guide advances and the worker is sent at once, skipping the panel.
        // All other steps open TemporaryPanel.
        if (GameDataMgr.Simple.Data.GuideNowStep == 11)
        {
            GuideMgr.Instance.AddStep();
            UIPanelManager.Instance.PopPanel();
            SuccessTemporary();
            MainGame.Instance.IsShowAirbubbleCanvas(true);
        }
        else
        {
            UIPanelManager.Instance.PushPanel(PanelType.TemporaryPanel, false);
        }
    }


    public void ADTemprorary()
    {
        SuccessTemporary();
    }


    public void SuccessTemporary()
    {
        Debug.Log("开始派遣临时工");

        // Temporary.AutoMove reads this state to decide whether workers get bricks.
        Singlton<WorkerCreatControl>.Instance.TemporaryWorker.Value = WorkerCreatControl.WorkerState.Working;
        mCoolingData.DayRemainTimes--;
        mCoolingData.EnterCoolingTime = GameTime.GameClock.NowTime;

        CoolingEndTime.Value = mDefaultCoolingTime;
        // Saved after every dispatch so the cooldown and remaining count survive a restart.
        SaveGame.Save(mDataKey, mCoolingData);

        if (mCoolingData.DayRemainTimes <= 0)
            TemporaryUI.SetActive(false);
    }
}
