/*
 * Runs a timed coin buff bought with rewarded ads in stages None, One, Two and Three, and saves
 * its state with SaveGamePro. Each stage adds minutes (5, 10, then 30) to a duration in seconds,
 * counted from the time stage One started. A clock subscription shows the time left and drops back
 * to None when it runs out, which resets the duration and hides the timers. Every stage change is
 * saved and sets MainGame.VideoDoubeBrickRotio to 1 while a stage is active and to 0 for None.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class VideoCoinBuff : MonoBehaviour
{
    public enum BuffType
    {
        None = 0,
        One = 1,
        Two = 2,
        Three = 3,
    }

    [Serializable]
    public class BuffInfo
    {
        public bool IsActive;
        /// <summary>
        /// Set only when stage One is reached; later stages extend the duration from this same
        /// start.
        /// </summary>
        public DateTime ActiveTime;
        public int DurationTime;

        public BuffType mBuffType;
    }
    BuffInfo mBuffinfo;
    static string Localkey = "VideoCoinBuff_Localkey";


    public ReactiveProperty<BuffType> mListenBuffType = new ReactiveProperty<BuffType>(BuffType.None);

    public int mRotios
    {
        get;
    } = 2;

    public Transform CountTime1;
    public Transform CountTime2;

    public Text CountTime1Text;
    public Text CountTIme2Text;
    public Transform CountTime1TextBg;

    public Button ClickBtn1;
    public Button ClickBtn2;
    public static VideoCoinBuff Instance;
    private void Awake()
    {
        Instance = this;
    }
    public void Start()
    {
        // Must run before the Subscribe below: it creates mBuffinfo, which the handler uses, and
        // sets the restored stage, which the property emits to the new subscriber right away.
        InitData();

        mListenBuffType.Subscribe((value) =>
        {
            switch (value)
            {
                case BuffType.None:
                    // new DateTime() is DateTime.MinValue, the reset value.
                    mBuffinfo.ActiveTime = new DateTime();
                    mBuffinfo.DurationTime = 0;
                    CountTime1.HideCanvasGroup();
                    CountTime2.HideCanvasGroup();
                    ClickBtn1.transform.ShowCanvasGroup();
                    ClickBtn2.transform.HideCanvasGroup();
                    CountTime1TextBg.HideCanvasGroup();
                    CountTime1.Find("Text (1)").GetText().text = FristClickTime + "分钟";
                    mBuffinfo.IsActive = false;
                    break;
                case BuffType.One:
                    // A restored stage only rebuilds the UI on its first emission; the saved
                    // duration already contains its minutes.
                    if (isSkipFrist)
                    {
                        isSkipFrist = false;
                    }
                    else
                    {
                        mBuffinfo.IsActive = true;
                        mBuffinfo.ActiveTime = GameTime.GameClock.NowTime;
                        // 5 minutes times 60 gives 300 seconds.
                        mBuffinfo.DurationTime += FristClickTime * oneClickTime;
                        IDebug.Log("左上角激活:" + mBuffinfo.DurationTime);
                    }
                    CountTime2.HideCanvasGroup();
                    CountTime1TextBg.ShowCanvasGroup();
                    // These labels show the next offer, 10 minutes.
                    CountTIme2Text.text = SecondClickTime + "分钟";
                    CountTime1.Find("Text (1)").GetText().text = SecondClickTime + "分钟";

                    break;
                case BuffType.Two:
                    if (isSkipFrist)
                    {
                        isSkipFrist = false;
                    }
                    else
                    {
                        // Adds 600 seconds: after One and Two, 300 + 600 = 900 seconds from
                        // ActiveTime.
                        mBuffinfo.DurationTime += SecondClickTime * oneClickTime;
                        IDebug.Log("左上角激活:" + mBuffinfo.DurationTime);
                    }

                    CountTime1.HideCanvasGroup();
                    CountTime2.ShowCanvasGroup();
                    ClickBtn1.transform.HideCanvasGroup();
                    ClickBtn2.transform.ShowCanvasGroup();
                    CountTime1TextBg.HideCanvasGroup();
                    CountTime1.Find("Text (1)").GetText().text = ThreeClickTime + "分钟";

                    break;
                case BuffType.Three:
                    if (isSkipFrist)
                    {
                        isSkipFrist = false;
                    }
                    else
                    {
                        // Adds 1800 seconds, so the full chain reaches 2700.
                        mBuffinfo.DurationTime += ThreeClickTime * oneClickTime;
                        IDebug.Log("左上角激活:" + mBuffinfo.DurationTime);
                    }
                    CountTime1.HideCanvasGroup();
                    CountTime2.ShowCanvasGroup();
                    ClickBtn1.transform.HideCanvasGroup();
                    ClickBtn2.transform.ShowCanvasGroup();
                    CountTime1TextBg.HideCanvasGroup();
                    CountTime1.Find("Text (1)").GetText().text = ThreeClickTime + "分钟";
                    break;
                default:
                    break;
            }
            mBuffinfo.mBuffType = value;
            // Saved on every emission, including the restore emission and the reset to None.
            BayatGames.SaveGamePro.SaveGame.Save(Localkey, mBuffinfo);

            if (value == BuffType.None)
            {
                Singlton<MainGame>.Instance.VideoDoubeBrickRotio = 0;
            }
            else
            {
                Singlton<MainGame>.Instance.VideoDoubeBrickRotio = 1;
            }
        }).AddTo(this);

        GameTime.GameClock.NowTimeListening
            .Subscribe((value) =>
            {
                // mBuffinfo.mBuffType mirrors the property after every handler run, so None means
                // no timer is running.
                if (mBuffinfo.mBuffType == BuffType.None)
                {
                    return;
                }
                var seconds = (value - mBuffinfo.ActiveTime).TotalSeconds;
                // With 900 seconds bought and 200.7 elapsed, this truncates 699.3 to 699.
                int secondsTime = (int)(mBuffinfo.DurationTime - seconds);
                if (secondsTime > 0)
                {
                    switch (mListenBuffType.Value)
                    {
                        case BuffType.None:
                            break;
                        case BuffType.One:
                            // Stage One uses the first timer text; Two and Three share the second.
                            CountTime1Text.text = TimeExtension. Second_TransFrom_Math(secondsTime,2);
                            break;
                        case BuffType.Two:
                            CountTIme2Text.text = TimeExtension.Second_TransFrom_Math(secondsTime, 2);
                            break;
                        case BuffType.Three:
                            CountTIme2Text.text = TimeExtension.Second_TransFrom_Math(secondsTime, 2);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Expiry runs the None branch, which clears the duration and saves.
                    mListenBuffType.Value = BuffType.None;
                }
            }).AddTo(this);


        ClickBtn1.ButtonAddListener(() =>
        {
            VideoClick1();
        });
        ClickBtn2.ButtonAddListener(() =>
        {
            VideoClick2();
        });
    }

    /// <summary>
    /// True when the saved stage is not None; cleared by the first stage emission.
    /// </summary>
    private bool isSkipFrist;
    private void InitData()
    {
        mBuffinfo = BayatGames.SaveGamePro.SaveGame.Load<BuffInfo>(Localkey);
        if (mBuffinfo == null)
        {
            mBuffinfo = new BuffInfo();
        }
        if (mBuffinfo.mBuffType != BuffType.None)
        {
            isSkipFrist = true;
        }
        else
        {
            isSkipFrist = false;
        }
        mListenBuffType.Value = mBuffinfo.mBuffType;

        IDebug.Log(string.Format("左上角金币buff是否激活:{0}\n激活时间:{1}\n持续时间:{2}", mBuffinfo.IsActive, mBuffinfo.ActiveTime, mBuffinfo.DurationTime));
    }

    /// <summary>
    /// Minutes granted per stage; oneClickTime turns minutes into seconds.
    /// </summary>
    int FristClickTime = 5;
    int SecondClickTime = 10;
    int ThreeClickTime = 30;
    int oneClickTime = 60;

    void VideoClick1()
    {
        // The stage changes only inside the callback handed to ShowRwAd.
        GameAdControl.Instance.ShowRwAd("double_gold_video", new AndroidControl.Callback(() =>
        {
            // Button 1 moves One to Two and any other stage to One.
            if (mListenBuffType.Value == BuffType.One)
            {
                mListenBuffType.Value = BuffType.Two;
                UmengDisMgr.Instance.CountOnNumber("money_doble15", null);
            }
            else
            {
                mListenBuffType.Value = BuffType.One;
                UmengDisMgr.Instance.CountOnNumber("money_double5", null);
            }
        }), null);
    }

    void VideoClick2()
    {
        GameAdControl.Instance.ShowRwAd("double_gold_video", new AndroidControl.Callback(() =>
        {
            // Button 2 sets stage Three.
            mListenBuffType.Value = BuffType.Three;
            UmengDisMgr.Instance.CountOnNumber("money_doble15", null);
        }), null);
    }
}
