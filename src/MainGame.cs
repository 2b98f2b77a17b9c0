/*
 * Acts as the game's central singleton: it runs startup, loads level scenes, spawns and speeds up
 * workers, tracks coins, balance and ornaments, runs timed video buffs and red-packet reward
 * panels, and feeds withdraw-stage conditions. Startup is ordered: LoadingScenseInit starts the
 * game clock and initialises saved data once the server time arrives, LoginWexin then loads the
 * clean scene and calls GameInit, and GameInit seeds the reactive state from saved data 0.2 s
 * later. A level is entered through EnterCleanScense, StartBuilding, LoadScenseAsyn and
 * IE_LoadScense, and finishing one goes through CompleteBuiding, DataUpdate and AddMapInfo. Shared
 * state lives in ReactiveProperty fields that other code can subscribe to, while persistence goes
 * through GameDataMgr, WithdrawGameLocalData and PlayerPrefs. Many steps are deferred with UniRx
 * timers, so their effects land after the calling method has returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using PathologicalGames;
using Assets.TelroBex.QMHDUIModel.Cunqianguang;
using GameTime;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Derives from Singlton&lt;MainGame&gt;, and the class reaches its own instance the same way, as
/// Singlton&lt;MainGame&gt;.Instance, in several methods.
/// </summary>
public class MainGame : Singlton<MainGame>
{
    /// <summary>
    /// Published through mLoadScenseShowType: LoadingScenseInit sets Wexin once server time has
    /// loaded, and LoginWexin sets it back to None.
    /// </summary>
    public enum LoadScenseBtnShowType
    {
        None,
        Wexin,
        Tip
    }

    /// <summary>
    /// RandomVideoBuff's timer picks only SupremanIcon or VideoSpeedUp; None means no buff is on
    /// offer and re-arms that timer.
    /// </summary>
    public enum VideoBuffType
    {
        None,
        SupremanIcon,
        VideoSpeedUp,
        GoldBrick
    }

    /// <summary>
    /// Mirrors the level being built. It is seeded from GameDataMgr.Simple.MakingLevel in
    /// GameInit's deferred block and rewritten by AddMapInfo and MakingUpdate.
    /// </summary>
    public ReactiveProperty<int> MakingLevel = new ReactiveProperty<int>();
    public ReactiveProperty<LoadScenseBtnShowType> mLoadScenseShowType = new ReactiveProperty<LoadScenseBtnShowType>(LoadScenseBtnShowType.None);
    /// <summary>
    /// Loading-bar progress from 0 to 1, driven by IE_LoadScense rather than read directly from
    /// Unity's load progress.
    /// </summary>
    public ReactiveProperty<float> LoadScenseSchdule = new ReactiveProperty<float>(0);
    /// <summary>
    /// Set true by CompleteBuiding and set back to false by StartBuilding after the next level
    /// scene has loaded.
    /// </summary>
    public ReactiveProperty<bool> IsCompleteBuild = new ReactiveProperty<bool>(false);
    /// <summary>
    /// Published copy of the saved WorkerOnceBricks value, refreshed by
    /// InitWorkerOnceMoveBricksInfo.
    /// </summary>
    public ReactiveProperty<int> WorkerOnceMoveBricks = new ReactiveProperty<int>();
    /// <summary>
    /// Holds 10 until InitWorkerInComeLevellv replaces it with the value from
    /// GetDataMgr.GetBrickCoin. ShowCoinUIAni truncates it to an int.
    /// </summary>
    public ReactiveProperty<float> WorkerIncome = new ReactiveProperty<float>(10);//工人的收入等级
    /// <summary>
    /// Set true as the first step of LoadingScenseInit.
    /// </summary>
    public ReactiveProperty<bool> IsInitGame = new ReactiveProperty<bool>(false);

    #region 主线逻辑
    /// <summary>
    /// Set true by LoginWexin just before GameInit runs.
    /// </summary>
    public bool IsActiveHuanxinAD;
    public int GuideStepBeforBanClick { get; private set; } = 8;
    /// <summary>
    /// 游戏内提现视频是否可播放
    /// </summary>
    public ReactiveProperty<int> GameDayRewardVideoClicks = new ReactiveProperty<int>(0);
    #endregion

    #region 微信授权
    private Action mloadScenseAciont;
    #endregion

    #region 提现引导
    /// <summary>
    /// Becomes true only when ShowWithdrawGuide actually puts up the guide pointer.
    /// </summary>
    public bool IsShowWithdrawGuide;
    #endregion

    #region 主界面逻辑
    public ReactiveProperty<bool> MainCameraIsAutoRotation = new ReactiveProperty<bool>(false);

    #region 工人生成相关
    /// <summary>
    /// Counts BuyWorker calls made within the current debounce window. The batch timer resets it to
    /// 0 after spawning.
    /// </summary>
    int OnceMoveWorkers;
    /// <summary>
    /// The pending batch timer. Each BuyWorker call disposes and replaces it, which restarts the
    /// window.
    /// </summary>
    System.IDisposable mMoveWorkersObser;
    /// <summary>
    /// Debounce window in seconds: BuyWorker calls spaced closer than this are merged into one
    /// spawn.
    /// </summary>
    float OnceCheckTimeDis = 0.2f;
    #endregion
    #endregion

    public const string RedOneToTwoInitADKey = "填写:红包一级界面->二级界面";
    public int VideoDoubeBrickRotio;

    #region 初始化
    /// <summary>
    /// First startup stage. It marks the game as initialising, prepares the persistent UI and
    /// starts GameClock. GameDataMgr is initialised only after the clock reports Success, so code
    /// that reads saved data must not run before that point.
    /// </summary>
    public void LoadingScenseInit()
    {
        IsInitGame.Value = true;
        UIInit();
        // The time source depends on GameSwitch.GetTestModel, so test builds start the clock
        // differently from normal builds.
        GameClock.Init(GameSwitch.GetTestModel ? GameUseTime.Http_sample_1970 : GameUseTime.Http_normalBanGuide);
        // The handler runs for each state the clock emits. Success initialises saved data, shows
        // the splash ad and switches the loading screen to the login button. Faild only shows a
        // tip and does not retry.
        GameClock.ServerLoadTimeState.Subscribe(value =>
        {
            if (value == GameClockServerLoadState.Success)
            {
                GameDataMgr.Init();
                IDebug.Log($"进入游戏次数:{GameDataMgr.Simple.Data.EnterGames}");
                GameAdControl.Instance.ShowSplash("splash");
                WechatInfo.InitWecaht();
                // Setting Wexin is what shows the login button on the loading screen; LoginWexin
                // is the call expected after it.
                mLoadScenseShowType.Value = LoadScenseBtnShowType.Wexin;
            }
            else if(value ==GameClockServerLoadState.Faild)
            {
                IDebug.Print("服务器连接失败");
                ShowPublicTip.Instance.Show("网络连接失败\n请打开网络重新进入游戏");
            }
        });
    }

    /// <summary>
    /// Second startup stage. It hides the login button, starts loading the current level through
    /// EnterCleanScense, then runs GameInit. EnterCleanScense is called first, so its scene load
    /// and its 0.05 s StartBuilding timer are already scheduled when GameInit's 0.2 s timer starts.
    /// </summary>
    public void LoginWexin()
    {
        mLoadScenseShowType.Value = LoadScenseBtnShowType.None;
        EnterCleanScense();
        IsActiveHuanxinAD = true;
       GameInit();
    }

    public bool IsGameInited { get; private set; }

    /// <summary>
    /// Initialises tables and managers synchronously; BrickMgr receives the saved MakingLevel here.
    /// The building-progress listener is subscribed first. A 0.2 s timer then seeds every reactive
    /// value from saved data and starts the background listeners. WorkerSpeedControl, coin totals
    /// and balance are only valid once that deferred block has run.
    /// </summary>
    public void GameInit()
    {
        InitBuildingSchduleReward();
        GamePrefabsData.Init();
        EasyExcelExtension.Init();
        UIMapMgr.Instance.Init();
        PublicLogInfo.Init();
        Singlton<ShareRedSchduleData>.Instance.Init();
        BrickTypeMgr.Init();
        Singlton<BrickMgr>.Instance.Init(GameDataMgr.Simple.MakingLevel);
        Singlton<AirCorridorPathControl>.Instance.Init();
        SignInItemMgr.Instance.Init();
        Singlton<BrickPileMgr>.Instance.Init();
        ListenAutoShowInitAD.AutoCreat();
     
        InitKeyMgr.Instance.Init();
        Tool.Utils.UtilsInit.AutoRunInit();
        // The order inside this block matters. InitWokerSpeedValue creates WorkerSpeedControl,
        // which ListenScreenBeClick, UpdateWokerSpeedLv, VideoSpeedUp and CompleteBuiding all use,
        // and the property is null until it runs.
        Observable.Timer(TimeSpan.FromSeconds(0.2f)).Subscribe(_ =>
        {
            

            InitWokerSpeedValue();
            RandomVideoBuff();
            GameLvListen();
            InitWorkerInComeLevellv();
            InitGameCoininfo();
            InitWorkerOnceMoveBricksInfo();
            // UpdateGameRmb(0) is the first access to mWithdrawLocalData. That access creates and
            // loads the withdraw data and publishes HaveRmb; the zero amount means nothing is
            // saved.
            UpdateGameRmb(0);
            MakingLevel.Value = GameDataMgr.Simple.MakingLevel;
            OrnamentSame();
            GameLevelSame();
            InitUsingSkipType();
            // The automatic sign-in prompt is armed 2 s after this block, which is 2.2 s after
            // GameInit.
            Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_1 =>
            {
                SignAutoCheck();
            });
            // Raises DOTween's capacity to 1000 tweens and 1000 sequences.
            DOTween.SetTweensCapacity(1000, 1000);
            // Adding 0 leaves the count unchanged and returns the current value through the out
            // parameter, which is then published on GameDayRewardVideoClicks.
            Singlton<ShareRedSchduleData>.Instance.AddVideoNumbers(0, out int value);
            Singlton<MainGame>.Instance.GameDayRewardVideoClicks.Value = value;
            Singlton<AirBubbleControl>.Instance.Init();
            Singlton<OnLineControl>.Instance.Init();
            BackgoundBuildToolDebris();
            GameUmengData.UmengData_BrickSchdule();
            GetAndroidID();
            WithdrawSignDataMgr.Instance.Init();

        });
    }

    /// <summary>
    /// 金砖增幅
    /// </summary>
    public int GoldBrickBuffRotio { get; private set; } = 1;
    /// <summary>
    /// Counts how often SignAutoCheck has pushed the sign panel. MaxShowSigns caps it at one
    /// automatic push.
    /// </summary>
    ReactiveProperty<int> HadShowSigns = new ReactiveProperty<int>(0);
    int MaxShowSigns = 1;
    /// <summary>
    /// Shows the sign-in panel after the player has been idle on the main panel. It returns at once
    /// if the player has already signed today or the guide step is below 12. Each left click
    /// restarts a countdown of delayTime seconds, and when the countdown ends the SignPanel is
    /// pushed if MainPanel is on top. Everything stops after the player signs or after MaxShowSigns
    /// automatic pushes.
    /// </summary>
    private void SignAutoCheck()
    {
        if (SignInItemMgr.Instance.TodayIsHadSign.Value || GameDataMgr.Simple.Data.GuideNowStep<12)
        {
            return;
        }

        System.IDisposable mSignObser = null;
        System.IDisposable mUpdateObser = null;
        // Starts as true so the subscription below arms the first countdown as soon as it
        // subscribes, because a UniRx ReactiveProperty emits its current value to new subscribers.
        ReactiveProperty<bool> mScreenIsBeClick = new ReactiveProperty<bool>(true);
        float delayTime = 5;
        // Watches every frame for a left-button press and turns each press into a true on
        // mScreenIsBeClick.
        mUpdateObser = Observable.EveryUpdate().Where(_ => Input.GetMouseButtonDown(0)).Subscribe(_ =>
        {
            mScreenIsBeClick.Value = true;
        });
        //如果事件是点击界面则延时开启
        mScreenIsBeClick.Subscribe(value =>
        {
            if (value)
            {
                // Reset to false right away because ReactiveProperty skips values equal to the
                // current one. Without the reset, the next click's true would not emit and would
                // not restart the countdown.
                mScreenIsBeClick.Value = false;
                // Disposing the old timer makes every click restart the countdown. Example: with
                // delayTime 5, a click at 3 s moves the push from 5 s to 8 s.
                if (mSignObser != null)
                {
                    mSignObser.Dispose();
                }
                mSignObser = Observable.Timer(System.TimeSpan.FromSeconds(delayTime)).Subscribe(_ =>
                 {
                     // Pushes only while MainPanel is the top panel, so the prompt does not cover
                     // other panels.
                     BasePanel mBase = UIPanelManager.Instance.GetPeekPanel();
                     if (mBase == null || mBase.GetComponent<MainPanel>() == null)
                     {
                         return;
                     }
                     if (!SignInItemMgr.Instance.TodayIsHadSign.Value && UIPanelManager.Instance.GetPeekPanel().GetComponent<SignPanel>() == null)
                     {

                         UIPanelManager.Instance.PushPanel(PanelType.SignPanel);
                         HadShowSigns.Value += 1;
                     }
                 });
            }
        });
        //当签到完成时停止计时
        SignInItemMgr.Instance.TodayIsHadSign.Subscribe(value =>
        {
            // Once today's sign-in is recorded, both the pending countdown and the click watcher
            // are disposed.
            if (value)
            {
                if (mSignObser != null)
                {
                    mSignObser.Dispose();
                }
                if (mUpdateObser != null)
                {
                    mUpdateObser.Dispose();
                }
            }
        });
        // Reaching MaxShowSigns stops both observers. The first push also stretches later
        // countdowns to 60 s, which only takes effect if MaxShowSigns is raised above 1.
        HadShowSigns.Subscribe(value =>
        {
            if (value >= MaxShowSigns)
            {
                if (mSignObser != null)
                {
                    mSignObser.Dispose();
                }
                if (mUpdateObser != null)
                {
                    mUpdateObser.Dispose();
                }
            }

            if (value == 1)
            {
                delayTime = 60f;
            }
        });
    }
    /// <summary>
    /// Keeps UICanvas alive across the scene loads done by EnterCleanScense and IE_LoadScense. It
    /// spawns one pooled coin text to copy its colour, and nullColor is that colour with alpha 0.
    /// UIPanelManager is initialised last.
    /// </summary>
    public void UIInit()
    {
        GameObject.DontDestroyOnLoad(GameObject.Find("UICanvas"));
        textColor = PoolManager.Pools[mCoinPoolName].Spawn(mCoinName).GetChild(1).GetComponent<Text>().color;
        nullColor = textColor;
        nullColor.a = 0.0f;
        UIPanelManager.Instance.Init();

    }
    #endregion

    #region 工具方法
    /// <summary>
    /// 当前展示的level
    /// </summary>
    public int ShowingLevel { get; private set; }
    /// <summary>
    /// Starts an async load of a level scene. A level that is already showing is ignored, and in
    /// that case isLoadSucc is not called. ShowingLevel is updated before the load begins. The
    /// scene name comes from LoopMapMgr.GetTrueLevel; for example, a true level of 3 loads
    /// "Level3".
    /// </summary>
    public void LoadScenseAsyn(int level, Action<bool> isLoadSucc)
    {
        if (ShowingLevel == level)
        {
            return;
        }
        UmengDisMgr.Instance.CountOnPeoples("level_start", level.ToString());
        ShowingLevel = level;
        int Truelevel = LoopMapMgr.Instance.GetTrueLevel(level);
        var scenseName = $"Level{Truelevel}";
        PublickIEnumerator.Instace.StartCoroutine(IE_LoadScense(scenseName, isLoadSucc));
    }
    /// <summary>
    /// Drives a smoothed loading bar. Progress first climbs 0.01 every 0.01 s up to 0.90, then
    /// waits until Unity reports 0.9, then adds ten more steps clamped to 1, so the bar takes about
    /// a second even for fast loads. After that the scene is allowed to activate and the callback
    /// is invoked with true.
    /// </summary>
    IEnumerator IE_LoadScense(string scenseName, Action<bool> isLoadSucc)
    {
        var delay = new WaitForSeconds(0.01f);
        AsyncOperation loadinfo = SceneManager.LoadSceneAsync(scenseName);
        // With activation held back, Unity's progress stops at 0.9, which is why the second loop
        // waits for exactly that value.
        loadinfo.allowSceneActivation = false;
        LoadScenseSchdule.Value = 0;
        while (LoadScenseSchdule.Value < 0.90f)
        {
            yield return delay;
            LoadScenseSchdule.Value += 0.01f;

        }
        while (loadinfo.progress < 0.9f)
        {
            yield return delay;
        }
        for (int i = 0; i < 10; i++)
        {
            yield return delay;
            LoadScenseSchdule.Value += 0.01f;
            // Clamping absorbs float rounding from repeatedly adding 0.01, so the bar never goes
            // past 1.
            if (LoadScenseSchdule.Value > 1)
            {
                LoadScenseSchdule.Value = 1;
            }
        }
        // Activation finishes on later frames, so the callback runs before the new scene's objects
        // can be relied on. The callers in this class wait 0.2 s or 0.5 s before touching the
        // scene.
        loadinfo.allowSceneActivation = true;
        isLoadSucc(true);
        yield return null;
    }

    /// <summary>
    /// Subscriptions that NeedStopLogic disposes together when a scene changes.
    /// </summary>
    public List<System.IDisposable> mSupermanObserveList = new List<System.IDisposable>();
    /// <summary>
    /// Tears down running buff logic before a scene change. It exits and recycles every active
    /// superman and, while MainPanel exists, ends its buff countdown and resets the buff type. It
    /// then disposes the superman subscriptions and MainPanel's own disposables.
    /// </summary>
    public void NeedStopLogic()
    {
        Singlton<MainGame>.Instance.CleanAllUsingSuperman();
        if (MainPanel.Instance != null)
        {
            MainPanel.Instance.KillBuffCount();
            // Setting None re-arms the 10-second random buff timer through the subscription made
            // in RandomVideoBuff.
            Singlton<MainGame>.Instance.RandomVideoBuffSender.Value = VideoBuffType.None;
        }
        foreach (var item in mSupermanObserveList)
        {
            if (item != null)
            {
                item.Dispose();
            }

        }
        if (MainPanel.Instance != null)
        {
            MainPanel.Instance.CleanAllRunDisposable();
        }
    }
    /// <summary>
    /// 当前是否是进入建筑工具场景
    /// </summary>
    public bool IsEnteringBuildingScnese { get; set; }
    /// <summary>
    /// Switches to the tool-building scene. ShowingLevel 0 stands for this scene: the method
    /// returns if it is already showing, and after the switch any real level passed to
    /// LoadScenseAsyn differs from 0 and loads. After the load and 0.2 s more, the loading panel is
    /// replaced by BuildToolPanel and both worker groups are reset to Rest with zero counts.
    /// </summary>
    public void LoadToolBuild()
    {
        if (ShowingLevel == 0)
        {
            return;
        }
        Singlton<MainGame>.Instance.NeedStopLogic();
        // Set here because this path calls IE_LoadScense directly and skips LoadScenseAsyn, which
        // would otherwise set it.
        ShowingLevel = 0;
        UIPanelManager.Instance.PushPanel(PanelType.LoadScensePanel);
        IsEnteringBuildingScnese = true;
        PublickIEnumerator.Instace.StartCoroutine(IE_LoadScense("BuildToolScene", isLoadSucc =>
        {
            if (isLoadSucc)
            {
                Observable.Timer(TimeSpan.FromSeconds(0.2f)).Subscribe(_ =>
                {
                    UIPanelManager.Instance.PopPanel();
                    UIPanelManager.Instance.PushPanel(PanelType.BuildToolPanel);

                    Singlton<WorkerCreatControl>.Instance.MyWorkerWorkings = 0;
                    Singlton<WorkerCreatControl>.Instance.MyWorkerState.Value = WorkerCreatControl.WorkerState.Rest;
                    Singlton<WorkerCreatControl>.Instance.WorkingTemproraysCreats = 0;
                    Singlton<WorkerCreatControl>.Instance.TemporaryWorker.Value = WorkerCreatControl.WorkerState.Rest;
                });
            }
        }));
    }

    /// <summary>
    /// True from EnterCleanScense until StartBuilding's post-load block finishes setting up the
    /// level.
    /// </summary>
    public bool IsLoadingScense { get; private set; }
    /// <summary>
    /// Progress milestones of the current level whose red packet must not show again. Entries
    /// arrive only through AddOrnamentSchdule, and EnterCleanScense clears the list.
    /// </summary>
    List<int> BuildingSchduleRed = new List<int>(10);


    public void AddOrnamentSchdule(int schdulevalue)
    {
        BuildingSchduleRed.Add(schdulevalue);
    }

    /// <summary>
    /// Shows a red-packet panel when building progress hits exactly 10, 20 … 90, provided the guide
    /// step is at least 15 and the milestone is not in BuildingSchduleRed. A persisted counter
    /// alternates the unlock route: an even count means a rewarded video, an odd count an
    /// interstitial. The stored default is 1, so the first packet uses the interstitial and the
    /// counter becomes 2, and the next uses the video.
    /// </summary>
    public void InitBuildingSchduleReward()
    {
        Singlton<GameBuildingMgr>.Instance.BuildingSchdule.Subscribe(value =>
        {
            if (GameDataMgr.Simple.Data.GuideNowStep < 15)
            {
                return;
            }
            bool canShow = false;

            // Only exact multiples of ten below 100 match, so values such as 15 or 100 show
            // nothing.
            switch (value)
            {
                case 10:
                case 20:
                case 30:
                case 40:
                case 50:
                case 60:
                case 70:
                case 80:
                case 90:
                    if (!BuildingSchduleRed.Contains(value))
                    {
                        canShow = true;
                    }
                    break;
                default:
                    break;
            }
            if (canShow)
            {
               bool isUsingVideoKey = GamePlayprefabkey_zj_video % 2 == 0;
                GamePlayprefabkey_zj_video += 1;
                IDebug.Log($"AddOrnamentSchdule建筑进度红包:{value}:当前显示奇偶视频=视频:{isUsingVideoKey}");
                UmengDisMgr.Instance.CountOnNumber("part_hb_show", $"{GameDataMgr.Simple.MakingLevel}_{(isUsingVideoKey ? "Video" : "Insert")}");
                // The reward amount is computed from the current balance before the panel opens,
                // so the amount credited is fixed at this moment.
                float rewardValue = GetGameRedRmb(HaveRmb.Value);
                var data = new RedpanelV2.Data(RedpanelV2.PanelShowType.One, RedpanelV2.TwoPanelBtnShowType.BtnInfo0, rewardValue,isUsingVideoKey, (mpanel, mbtnClick) =>
                {
                    switch (mbtnClick)
                    {
                        // Closing on the first page gives no reward and shows an interstitial ad.
                        case RedpanelV2.PanelClickBtn.One_CloseBtn:
                            UIPanelManager.Instance.PopPanel();
                            GameAdControl.Instance.ShowIntAd("zs_close_half");
                            break;
                        case RedpanelV2.PanelClickBtn.One_OpenBtn:
                            #region 方案二:播放插屏视频
                            // On the video route, the second page is shown only inside the
                            // rewarded-ad callback.
                            if (isUsingVideoKey)
                            {
                                GameAdControl.Instance.ShowRwAd("zj_video", () =>
                                {
                                    GameAdControl.Instance.ShowIntAd("zs_open_half");
                                    mpanel.OnePanelIsShow(false);
                                    mpanel.TwoPanelIsShow(true, true);
                                    UmengDisMgr.Instance.CountOnNumber("part_hb_get", $"{GameDataMgr.Simple.MakingLevel}_Video");
                                });
                            }
                            else
                            {
                                GameAdControl.Instance.ShowIntAd("zj_int");
                                mpanel.OnePanelIsShow(false);
                                mpanel.TwoPanelIsShow(true, true);
                                UmengDisMgr.Instance.CountOnNumber("part_hb_get", $"{GameDataMgr.Simple.MakingLevel}_Insert");
                            }
                            #endregion
                            break;
                        // Both closing and collecting on the second page credit rewardValue to the
                        // balance.
                        case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                            UIPanelManager.Instance.PopPanel();
                            UpdateGameRmb(rewardValue);
                          
                            break;
                        case RedpanelV2.PanelClickBtn.Two_GetBtn:
                            UIPanelManager.Instance.PopPanel();
                            UpdateGameRmb(rewardValue);
                          
                            break;
                        // These buttons are ignored for this panel.
                        case RedpanelV2.PanelClickBtn.Two_OpenAginBtn:
                        case RedpanelV2.PanelClickBtn.Two_DirectGetBtn:
                        case RedpanelV2.PanelClickBtn.DoubleGetBtn:
                            break;
                    }
                });
                UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, data);
            }
        });
    }
    /// <summary>
    /// Reloads the current level through an intermediate scene. It returns if the saved making
    /// level is already showing. Otherwise it pushes the loading panel, loads "CleanScense"
    /// synchronously, rests the workers, re-initialises BrickMgr and, 0.05 s later, starts building
    /// the level captured on entry. Clearing BuildingSchduleRed lets the new level's progress red
    /// packets show again.
    /// </summary>
    public void EnterCleanScense()
    {
        IDebug.Log(GameDataMgr.Simple.Data.HaveWorkers);
        // Captured before the timer, so StartBuilding receives the level current at call time.
        int nowMakingLevel = GameDataMgr.Simple.MakingLevel;

        if (ShowingLevel == nowMakingLevel)
        {
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.LoadScensePanel);
        SceneManager.LoadScene("CleanScense");
        Singlton<WorkerCreatControl>.Instance.MyWorkerState.Value = WorkerCreatControl.WorkerState.Rest;
        Singlton<BrickMgr>.Instance.Init(GameDataMgr.Simple.MakingLevel);
        IsLoadingScense = true;
        Observable.Timer(System.TimeSpan.FromSeconds(0.05f)).Subscribe(_ =>
        {
            StartBuilding(nowMakingLevel);
        });
        BuildingSchduleRed.Clear();
        IDebug.Log("AddOrnamentSchdule:清理地图装饰数据");
    }
    /// <summary>
    /// Loads the level scene and, 0.5 s after it succeeds, rebuilds the level state. The old brick
    /// parent is destroyed before the remaining bricks are re-initialised, GameBuildingMgr is reset
    /// before the paused building is recovered, and MainPanel is pushed only if it is not already
    /// on the stack. If BuildPreviewDataMgr asks for a preview, the preview panel opens 0.5 s later
    /// and the workers stay at Rest; otherwise they start Working.
    /// </summary>
    public void StartBuilding(int nowMakingLevel = 1)
    {
        Singlton<MainGame>.Instance.NeedStopLogic();
        // If nowMakingLevel is already showing, LoadScenseAsyn returns without calling back and
        // none of this callback runs.
        LoadScenseAsyn(nowMakingLevel, isSuccess =>
        {
            
            IDebug.Log("加载成功");
            // Both background tracks stop before the success check, and BGM2 restarts only on the
            // success path.
            AudioController.Stop("BGM1");
            AudioController.Stop("BGM2");
            if (isSuccess)
            {
                Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
                {
                    WorkerSpeedControl.UpdateSpeedType(WorkerSpeedControl.SpeedUpType.Defalut);
                    IsCompleteBuild.Value = false;
                    Singlton<BrickPileMgr>.Instance.ShowBrickPile(1);
                    IsLoadingScense = false;
                    var bricks = Singlton<BrickMgr>.Instance.BrickParent;
                    Singlton<BrickMgr>.Instance.BrickParent = null;
                    if (bricks != null)
                    {
                        GameObject.Destroy(bricks.gameObject);
                    }
                    // The brick count comes from the map data of the saved MakingLevel, not from
                    // the nowMakingLevel parameter.
                    Singlton<BrickMgr>.Instance.InitRemainBricks(MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BrickCounts);
                    Singlton<GameBuildingMgr>.Instance.ResetData();
                    Singlton<GameBuildingMgr>.Instance.RecoverLastPauseBuilding(GameDataMgr.Simple.MakingLevel);
                    UIPanelManager.Instance.PopPanel();
                    if (!UIPanelManager.Instance.IsContainPanel(PanelType.MainPanel))
                    {
                        UIPanelManager.Instance.PushPanel(PanelType.MainPanel);
                    }
                    var mMainCamer = Camera.main;
                    if (mMainCamer != null)
                    {
                        var trs = mMainCamer.transform;
                        // Adds CameraManager once per camera; WinCamerControl finds the camera
                        // through this component.
                        if (trs.GetComponent<CameraManager>() == null)
                        {
                            trs.gameObject.AddComponent<CameraManager>();
                        }
                    }
                    else
                    {
                        IDebug.Log("场景摄像头为空");
                    }
                    Singlton<GameBuildingMgr>.Instance.UpdateBuildSchdule(GameDataMgr.Simple.MakingLevel);
                    Singlton<BrickPileMgr>.Instance.ResetPilePos(1);
                    AudioPlay.Play("BGM2");
                    if (Singlton<BuildPreviewDataMgr>.Instance.IsNeedShow(GameDataMgr.Simple.MakingLevel))
                    {
                        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_2 =>
                        {
                            UIPanelManager.Instance.PushPanel(PanelType.BuildPreviewPanel, false);
                        });
                        return;
                    }
                    Singlton<WorkerCreatControl>.Instance.MyWorkerState.Value = WorkerCreatControl.WorkerState.Working;
                });
            }
        });

    }
    /// <summary>
    /// 是否是工具建筑完成需要清理场景
    /// </summary>
    public bool mIsneedCleanScense { get; private set; }
    /// <summary>
    /// Finishes the current level. It marks it complete, switches workers to the VideoBuff speed
    /// type (which also stops ListenScreenBeClick's timer from restoring the default), advances
    /// saved progress through DataUpdate, flags the scene for clean-up, spins the camera and hides
    /// the brick piles. RemoveScenseOther clears the flag.
    /// </summary>
    public void CompleteBuiding()
    {
        IsCompleteBuild.Value = true;
        WorkerSpeedControl.UpdateSpeedType(WorkerSpeedControl.SpeedUpType.VideoBuff);
        DataUpdate();
        mIsneedCleanScense = true;
        WinCamerControl();
        Singlton<BrickPileMgr>.Instance.HideAllBrickPile();
        Singlton<BrickParentMgr>.Instance.ConBinUsingBrick();
    }
    /// <summary>
    /// Marks the level being built as completed in mDic_BuildingInfo, creating its entry if
    /// missing, and records the share-red Achieve state for it. It then moves MakingLevel on by one
    /// and calls AddMapInfo. Example: with MakingLevel 4, level 4 is marked complete, MakingLevel
    /// becomes 5, and AddMapInfo looks up the levels that follow 4.
    /// </summary>
    public void DataUpdate()
    {
        ProfilerSample.BeginSample("NewBuildingInfo");
        var BuildLevel = GameDataMgr.Simple.MakingLevel;
        IDebug.Log("完成项目" + BuildLevel);
        BuildingInfo mInfo = GameDataMgr.Complex.Data.mDic_BuildingInfo.TryGet(BuildLevel);
        if (mInfo == null)
        {
            mInfo = new BuildingInfo(BuildLevel, false, 0);
        }
        mInfo.IsCompleted = true;
        GameDataMgr.Complex.Data.mDic_BuildingInfo.AddData(BuildLevel, mInfo);
        ProfilerSample.EndSample();
        ProfilerSample.BeginSample("While");
        Singlton<GameShareRedDataMgr>.Instance.ShareRedData.UpdateLevelGetState(GameDataMgr.Simple.MakingLevel, GameShareRedData.GetState.Achieve, true);
        // Must happen before AddMapInfo, which treats MakingLevel - 1 as the level just completed.
        GameDataMgr.Simple.MakingLevel += 1;
        ProfilerSample.EndSample();
        ProfilerSample.BeginSample("AddMapInfo");
        AddMapInfo();
        ProfilerSample.EndSample();
    }
    /// <summary>
    /// Makes sure every level that follows the completed one has a BuildingInfo entry. The first of
    /// them becomes the published MakingLevel, and its stored brickIndex is restored into
    /// MakingBrickIndex before saving. GetNextLeve must return at least one level, because indexing
    /// [0] on an empty list throws ArgumentOutOfRangeException. GameDataMgr.Simple.MakingLevel
    /// keeps the value DataUpdate gave it.
    /// </summary>
    public void AddMapInfo()
    {
        //前一关的下一个关卡:前情 + 下一关的信息
        List<int> nextArr = Singlton<GetDataMgr>.Instance.GetNextLeve(GameDataMgr.Simple.MakingLevel - 1);
        foreach (var item in nextArr)
        {
            BuildingInfo mInfo = GameDataMgr.Complex.Data.mDic_BuildingInfo.TryGet(item);
            if (mInfo == null)
            {
                mInfo = new BuildingInfo(item, false, 0);
            }
            GameDataMgr.Complex.Data.mDic_BuildingInfo.AddData(item, mInfo);
        }
        //修正砖块下标:
        GameDataMgr.Simple.MakingBrickIndex = GameDataMgr.Complex.Data.mDic_BuildingInfo[nextArr[0]].brickIndex;
        MakingLevel.Value = nextArr[0];
        GameDataMgr.Complex.SaveData();
    }
    /// <summary>
    /// Switches the level being built while keeping each level's brick progress. The current
    /// MakingBrickIndex is stored on the old level's entry and the new level's index is loaded,
    /// which is 0 for a newly created entry. Example: at brick 120 on level 3, switching to a new
    /// level 5 stores 120 on level 3 and starts level 5 at 0; switching back restores 120. Asking
    /// for the current level does nothing. No scene is loaded here.
    /// </summary>
    public void MakingUpdate(int level)
    {
        if (GameDataMgr.Simple.MakingLevel == level)
        {
            return;
        }
        var oldBuildingInfo = GameDataMgr.Complex.Data.mDic_BuildingInfo.TryGet(GameDataMgr.Simple.MakingLevel);
        if (oldBuildingInfo == null)
        {
            oldBuildingInfo = new BuildingInfo(GameDataMgr.Simple.MakingLevel, false, 0);
            GameDataMgr.Complex.Data.mDic_BuildingInfo.Add(GameDataMgr.Simple.MakingLevel, oldBuildingInfo);
        }
        oldBuildingInfo.brickIndex = GameDataMgr.Simple.MakingBrickIndex;

        GameDataMgr.Simple.MakingLevel = level;
        MakingLevel.Value = level;
        var newBuildingInfo = GameDataMgr.Complex.Data.mDic_BuildingInfo.TryGet(level);
        if (newBuildingInfo == null)
        {
            newBuildingInfo = new BuildingInfo(level, false, 0);
            GameDataMgr.Complex.Data.mDic_BuildingInfo.Add(level, newBuildingInfo);
        }
        GameDataMgr.Simple.MakingBrickIndex = newBuildingInfo.brickIndex;
        IDebug.Log(oldBuildingInfo.ScenseIndex + ":" + oldBuildingInfo.brickIndex);
        IDebug.Log(newBuildingInfo.ScenseIndex + ":" + newBuildingInfo.brickIndex);
        GameDataMgr.Complex.SaveData();
    }


    /// <summary>
    /// Runs once the completed scene is dismissed. It clears the clean-up flag set by
    /// CompleteBuiding, removes all air corridors and starts the win UI.
    /// </summary>
    public void RemoveScenseOther()
    {
        IDebug.Log("RemoveScenseOther");
        mIsneedCleanScense = false;
        Singlton<AirCorridorPathControl>.Instance.CleanAllAirCorridor();
        WinShowUI(0);
    }

    /// <summary>
    /// Spins the scene camera at speed 3 for 5 s and then stops it. A CameraManager must exist in
    /// the scene, and StartBuilding adds one to the main camera.
    /// </summary>
    public  void WinCamerControl()
    {
        var scenseCamer = GameObject.FindObjectOfType<CameraManager>();
        scenseCamer.speed = 3;
        Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(_ =>
        {
            scenseCamer.speed = 0;
        });
      
    }
    /// <summary>
    /// After a fixed 0.5 s, keeps MainPanel in place and pushes WinPanel and then GameShareRed,
    /// with GameShareRed.IsAutoShow set before its push.
    /// </summary>
    public void WinShowUI(float delayTime)
    {
        Observable.Timer(System.TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
        {
            UIPanelManager.Instance.OnlyShowPanel(PanelType.MainPanel, false);
            UIPanelManager.Instance.PushPanel(PanelType.WinPanel);
            GameShareRed.IsAutoShow = true;
            UIPanelManager.Instance.PushPanel(PanelType.GameShareRed);
        });

    }
    #endregion
    #region 工人发生相关
    /// <summary>
    /// 发射工人
    /// </summary>
    public void BuyWorker()
    {
        // Debounces purchases. Calls spaced closer than OnceCheckTimeDis merge into one spawn when
        // the timer finally fires. Example: three calls within 0.2 s of each other produce one
        // GiveWokers(3, …) call and HaveWorkers += 3, while a lone call uses GiveOneWorker.
        OnceMoveWorkers++;
        if (mMoveWorkersObser != null)
        {
            mMoveWorkersObser.Dispose();
        }
        mMoveWorkersObser = Observable.Timer(System.TimeSpan.FromSeconds(OnceCheckTimeDis)).Subscribe(_ =>
        {
            //气球发射的工人倾泻的位置:
            Vector3 mPos_0 = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).MovePaths(0)[0].Pos;
            if (OnceMoveWorkers > 1)
            {
                Singlton<WorkerCreatControl>.Instance.GiveWokers(OnceMoveWorkers, mPos_0, 0.4f);
            }
            else
            {
                Singlton<WorkerCreatControl>.Instance.GiveOneWorker(mPos_0);
            }
            // The saved worker count changes only when the batch fires, so purchases still waiting
            // on the timer are not yet in saved data.
            GameDataMgr.Simple.Data.HaveWorkers += OnceMoveWorkers;
            GameDataMgr.Simple.SaveData();
            OnceMoveWorkers = 0;
        });
    }
    /// <summary>
    /// Points the player at the cash button once the first withdraw stage is reached. The analytics
    /// event is sent before any check. The method returns if the button is not found under
    /// MainPanel(Clone), and shows the guide only while IsShowedWithdrawGuide is false, a flag this
    /// method does not set. The first click on the cash button removes the pointer. The mask gets a
    /// Button that forwards taps to the cash button, so tapping anywhere on the mask acts like
    /// tapping the button.
    /// </summary>
    public void ShowWithdrawGuide()
    {
        UmengDisMgr.Instance.CountOnPeoples("first_guide", "提现引导1");
        Transform mWithdrawArea = GameObject.Find("UICanvas").transform.Find("Canvas/MainPanel(Clone)/Main/Up/cashBtn");
        if (mWithdrawArea == null)
        {
            return;
        }
        if (!GameDataMgr.Simple.Data.IsShowedWithdrawGuide && Singlton<Withdraw_RedSchduleMgr>.Instance.NowRedSchdule.Value >= 1)
        {
            GuideModelV1 mGuide = new GuideModelV1(UIPanelManager.Instance.mUIFrameCanvas);
            mGuide.ShowGuidePoint(GuideModelV1.DirPointType.Down_Right, mWithdrawArea.position, mWithdrawArea);
            
            bool isclick = false;
            mWithdrawArea.GetComponent<WithdrawBtnUI>().CLickBtn.onClick.AddListener(() =>
            {
                // The listener stays attached after the guide closes; isclick makes later clicks
                // skip the clean-up.
                if (!isclick)
                {
                    isclick = true;
                    mGuide.HideGuidePoint();
                    mGuide.Destroy();
                }
            });
            if (mGuide.mGuideModel_V.Mask.GetComponent<Button>() == null)
            {
                mGuide.mGuideModel_V.Mask.gameObject.AddComponent<Button>().onClick.AddListener(() =>
                {
                    mWithdrawArea.GetComponent<WithdrawBtnUI>().CLickBtn.onClick.Invoke();
                });
            }
            IsShowWithdrawGuide = true;
        }        
    }
    /// <summary>
    /// 开发者调用的发射工人方法
    /// </summary>
    /// <param name="buys"></param>
    public void BuyWorker_Develop(int buys)
    {
        // Spawns right away with no debounce, and adds to the saved worker count before spawning.
        Vector3 mPos_0 = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).MovePaths(0)[0].Pos;
        GameDataMgr.Simple.Data.HaveWorkers += buys;
        Singlton<WorkerCreatControl>.Instance.GiveWokers(buys, mPos_0, 0.4f);
        GameDataMgr.Simple.SaveData();
    }

    /// <summary>
    /// When set, the next ListenScreenBeClick call is consumed without a speed-up and clears the
    /// flag, so each set skips exactly one tap.
    /// </summary>
    public bool CameraIsMove;
    #endregion
    #region 工人提速
    /// <summary>
    /// The pending timer that restores the default speed after a tap; each tap replaces it.
    /// </summary>
    System.IDisposable mDelayTime;
    /// <summary>
    /// Speeds workers up on a screen tap. It vibrates when ShakeSwith is on, switches to
    /// ClickScreen speed and restarts a revert timer based on SpeedUpTime. When the timer ends, the
    /// default speed is restored unless a VideoBuff speed-up is active. Rapid taps keep pushing the
    /// revert later, so continuous tapping keeps workers fast.
    /// </summary>
    public void ListenScreenBeClick()
    {
        if (CameraIsMove)
        {
            CameraIsMove = false;
            return;
        }
        if (GameDataMgr.Simple.Data.ShakeSwith)
        {
            AndroidApiExtension.Shake(mShakeTime);
        }
        WorkerSpeedControl.UpdateSpeedType(WorkerSpeedControl.SpeedUpType.ClickScreen);
        if (mDelayTime != null)
        {
            mDelayTime.Dispose();
        }
        mDelayTime = Observable.Timer(UnRixTimeMgr.GetDelaySecondTime(SpeedUpTime)).Subscribe(_ =>
        {
            if (WorkerSpeedControl.MSpeedUpType != WorkerSpeedControl.SpeedUpType.VideoBuff)
            {
                WorkerSpeedControl.UpdateSpeedType(WorkerSpeedControl.SpeedUpType.Defalut);
            }
        });
    }
    /// <summary>
    /// Null until InitWokerSpeedValue runs in GameInit's deferred block.
    /// </summary>
    public WorkerSpeedControl WorkerSpeedControl { get; private set; }
    /// <summary>
    /// 工人默认速度
    /// </summary>
    public float WorkerSpeedDefaultValue { get; } = 5; 
    /// <summary>
    /// Seconds, passed through UnRixTimeMgr.GetDelaySecondTime, that a tap speed-up lasts after the
    /// last tap.
    /// </summary>
    float SpeedUpTime = 2;
    public ReactiveProperty<int> WorkerSpeedLv = new ReactiveProperty<int>(0);
    private void InitWokerSpeedValue()
    {
        WorkerSpeedControl = new WorkerSpeedControl();
    }
    /// <summary>
    /// Adds addlv to the saved speed level and publishes it. WorkerSpeedControl then recomputes the
    /// default speed, the data is saved, and the new level is reported to ClickDownBtnRed and to
    /// WithdrawSignDataMgr as SpeedLv. Example: level 4 with addlv 1 publishes and reports 5.
    /// </summary>
    public void UpdateWokerSpeedLv(int addlv)
    {

        GameDataMgr.Simple.Data.SpeedLevel += addlv;
        WorkerSpeedLv.Value = GameDataMgr.Simple.Data.SpeedLevel;
        WorkerSpeedControl.UpdateWorkerDefalutSpeed();
        GameDataMgr.Simple.SaveData();
        ClickDownBtnRed.Instance.AddClicks(GameDataMgr.Simple.Data.SpeedLevel);
        WithdrawSignDataMgr.Instance.SetTypeData(WithdrawSignDataMgr.Type.SpeedLv, GameDataMgr.Simple.Data.SpeedLevel);
    }
    #endregion
    #region 工人运送砖块上限
    private void InitWorkerOnceMoveBricksInfo()
    {
        WorkerOnceMoveBricks.Value = GameDataMgr.Simple.Data.WorkerOnceBricks;
    }
    /// <summary>
    /// Stores the new per-trip brick count in saved data and republishes it. UpdateUsingSkipType
    /// also uses this count as its skin key.
    /// </summary>
    public void UpdateWorkerOnceMoveBricks(int bricks)
    {
        GameDataMgr.Simple.Data.WorkerOnceBricks = bricks;
        InitWorkerOnceMoveBricksInfo();
    }
    #endregion
    #region 工人收入
    /// <summary>
    /// 游戏货币
    /// </summary>
    public ReactiveProperty<float> GameCoins = new ReactiveProperty<float>();
    /// <summary>
    /// Pulsed rather than held: UpdateWorkerIncomeLevelLv sets it true and then false, so
    /// subscribers see one true and the property rests at false, ready for the next pulse.
    /// </summary>
    public ReactiveProperty<bool> WorkerHeadIsShowEffect = new ReactiveProperty<bool>(false);
    public int GamelvUpTime { get; } = 30;
    /// <summary>
    /// The published income comes from GetDataMgr.GetBrickCoin and not from IncomeLevel itself, so
    /// callers raise IncomeLevel before calling this.
    /// </summary>
    private void InitWorkerInComeLevellv()
    {
        WorkerIncome.Value = Singlton<GetDataMgr>.Instance.GetBrickCoin();
    }
    /// <summary>
    /// Raises the saved income level and recomputes WorkerIncome. It saves, pulses the worker-head
    /// effect, plays the coin sound and reports the new level to ClickDownBtnRed and to
    /// WithdrawSignDataMgr as EarnLv.
    /// </summary>
    public void UpdateWorkerIncomeLevelLv(int AddLv)
    {
        GameDataMgr.Simple.Data.IncomeLevel += AddLv;
        InitWorkerInComeLevellv();
        GameDataMgr.Simple.SaveData();
        WorkerHeadIsShowEffect.Value = true;
        WorkerHeadIsShowEffect.Value = false;
        AudioController.Play("jinbisan");
        ClickDownBtnRed.Instance.AddClicks(GameDataMgr.Simple.Data.IncomeLevel);
        WithdrawSignDataMgr.Instance.SetTypeData(WithdrawSignDataMgr.Type.EarnLv, GameDataMgr.Simple.Data.IncomeLevel);
    }

    private void InitGameCoininfo()
    {
        GameCoins.Value = GameDataMgr.Simple.Data.Coin;
    }
    /// <summary>
    /// Adds to the saved coin total and republishes it; a negative value lowers the total the same
    /// way.
    /// </summary>
    public void AddGameCoin(float adddvalue)
    {
        GameDataMgr.Simple.Data.Coin += adddvalue;
        GameCoins.Value = GameDataMgr.Simple.Data.Coin;
    }
    #endregion
    #region 视频buff
    /// <summary>
    /// Replaces the weight table with the caller's dictionary object, so later changes the caller
    /// makes to it are seen here.
    /// </summary>
    public void BuffWeightSetting(Dictionary<VideoBuffType, int> mdic)
    {
        mDic_BuffWeigth = mdic;
    }
    /// <summary>
    /// Adds weight 100 for both buff types, but only when SupremanIcon is missing, so calling it
    /// again leaves the table unchanged.
    /// </summary>
    public void InitBuffWeight()
    {
        if (mDic_BuffWeigth.ContainsKey(VideoBuffType.SupremanIcon))
        {
            return;
        }
        mDic_BuffWeigth.Add(VideoBuffType.SupremanIcon, 100);
        mDic_BuffWeigth.Add(VideoBuffType.VideoSpeedUp, 100);
    }
    /// <summary>
    /// Runs the random buff offer. Whenever RandomVideoBuffSender becomes None, including the None
    /// it emits on subscription, a 10 s timer starts and then picks one of two buff types. Once a
    /// type is set, no new pick happens until something sets None again, as NeedStopLogic does. It
    /// also ties GoldBrickBuffRotio to IsGoldBrickBuff: 5 while the buff is on and 1 otherwise.
    /// </summary>
    public void RandomVideoBuff()
    {
        InitBuffWeight();
        int checkTimeDis = 10;
        System.IDisposable mObser = null;
        RandomVideoBuffSender.Subscribe(value =>
        {

            if (value == VideoBuffType.None)
            {
                if (mObser != null)
                {
                    mObser.Dispose();
                }
                mObser = Observable.Timer(System.TimeSpan.FromSeconds(checkTimeDis)).Subscribe(_ =>
                {
                    // The integer Random.Range excludes its upper bound, so it returns 0 or 1, an
                    // even chance for each buff.
                    RandomVideoBuffSender.Value = UnityEngine.Random.Range(0, 2) == 0 ? VideoBuffType.SupremanIcon : VideoBuffType.VideoSpeedUp;
                });
            }
        });
        // The first emission (false) sets the ratio to 1 straight away.
        IsGoldBrickBuff.Subscribe(value =>
        {
            if (value)
            {
                IDebug.Log("每块砖发光处理,收益x5");
                this.GoldBrickBuffRotio = 5;
            }
            else
            {
                IDebug.Log("金砖特效消失,恢复原状");
                this.GoldBrickBuffRotio = 1;
            }
        });
    }
    Dictionary<VideoBuffType, int> mDic_BuffWeigth = new Dictionary<VideoBuffType, int>(5);

    /// <summary>
    /// 当前播放buff的类型
    /// </summary>
    public ReactiveProperty<VideoBuffType> RandomVideoBuffSender = new ReactiveProperty<VideoBuffType>(VideoBuffType.None);
   
    public ReactiveProperty<bool> IsGoldBrickBuff = new ReactiveProperty<bool>(false);

    #region 视频buff子控件:
    /// <summary>
    /// Supermen currently running. RecycleSuperMan and CleanAllUsingSuperman remove them.
    /// </summary>
    List<SuperMan> mList_Using = new List<SuperMan>(2);
    /// <summary>
    /// Idle supermen kept for reuse by VideoShowSuperMan.
    /// </summary>
    List<SuperMan> mList_Superman = new List<SuperMan>(2);
    public void RecycleSuperMan(SuperMan msuperman)
    {
        if (msuperman != null)
        {
            // Only entries with a live mSuperMan object return to the pool, and only once. The entry
            // leaves the in-use list either way.
            if (msuperman.mSuperMan != null && !mList_Superman.Contains(msuperman))
            {
                mList_Superman.Add(msuperman);
                msuperman.mSuperMan.SetActive(false);
            }
        }
        // Runs even for entries that were not pooled, so a recycled superman is never left in the
        // in-use list.
        if (mList_Using.Contains(msuperman))
        {
            mList_Using.Remove(msuperman);
        }
    }
    /// <summary>
    /// Reuses the first pooled superman if there is one, otherwise creates a new one, then starts
    /// it for duration seconds and marks it in use.
    /// </summary>
    public void VideoShowSuperMan(int number, float duration)
    {
        if (mList_Superman.Count > 0)
        {
            var msuperman = mList_Superman[0];
            mList_Superman.Remove(msuperman);
            msuperman.Init(duration);
            mList_Using.Add(msuperman);
        }
        else
        {
            SuperMan msuperman = new SuperMan();
            msuperman.Init(duration);
            mList_Using.Add(msuperman);
        }
    }
    /// <summary>
    /// Iterates backwards because RecycleSuperMan removes entries from mList_Using during the loop;
    /// going from the end keeps the remaining indexes valid.
    /// </summary>
    public void CleanAllUsingSuperman()
    {
        for (int i = mList_Using.Count - 1; i >= 0; i--)
        {
            var supemrman = mList_Using[i];
            supemrman.Exit();
            RecycleSuperMan(supemrman);
        }
        mList_Using.Clear();
    }

    /// <summary>
    /// Sets the VideoBuff speed for upTime seconds. When the timer ends it sets the default speed,
    /// whatever speed type is active at that moment.
    /// </summary>
    public void VideoSpeedUp(float upTime)
    {
        WorkerSpeedControl.UpdateSpeedType(WorkerSpeedControl.SpeedUpType.VideoBuff);
        Observable.Timer(System.TimeSpan.FromSeconds(upTime)).Subscribe(_ =>
        {
            WorkerSpeedControl.UpdateSpeedType(WorkerSpeedControl.SpeedUpType.Defalut);
        });

    }
    /// <summary>
    /// A call made while the buff is active is ignored and does not extend it. Example: calls at 0
    /// s and 10 s with duration 30 end the buff at 30 s.
    /// </summary>
    public void GoldBrickBuff(float duration)
    {
        if (IsGoldBrickBuff.Value)
        {
            return;
        }
        IDebug.Log("开始金砖buff");
        IsGoldBrickBuff.Value = true;
        Observable.Timer(System.TimeSpan.FromSeconds(duration)).Subscribe(_ =>
        {
            IsGoldBrickBuff.Value = false;
            IDebug.Log("结束金砖buff");
        });
    }
    #endregion
    #endregion
    #region 收入增加特效
    /// <summary>
    /// Shows the per-brick income as a floating number. The income is truncated to an int and,
    /// while any VideoCoinBuff is active, multiplied by mRotios. Example: income 12.7 with a ratio
    /// of 2 shows 24.
    /// </summary>
    public void ShowCoinUIAni(Vector3 pos)
    {
        var addCoinValue = Singlton<MainGame>.Instance.WorkerIncome.Value;
        if (VideoCoinBuff.Instance.mListenBuffType.Value != VideoCoinBuff.BuffType.None)
        {
            Singlton<MainGame>.Instance.ShowCoinUIAni(pos, ((int)addCoinValue * VideoCoinBuff.Instance.mRotios));
        }
        else
        {
            Singlton<MainGame>.Instance.ShowCoinUIAni(pos, ((int)addCoinValue));
        }
    }
    /// <summary>
    /// Spawns a pooled coin label at the screen position of a world point. It fades to alpha 0.8
    /// and rises 60 units over 0.8 s with OutCubic easing, and is despawned when the rise ends.
    /// Alpha is reset to 1 first because a reused instance keeps the faded value from its last run.
    /// </summary>
    public void ShowCoinUIAni(Vector3 pos, int addCoin)
    {

        Transform coinTemp = PoolManager.Pools[mCoinPoolName].Spawn(mCoinName);
        var mCoinValue = coinTemp.GetChild(1).GetComponent<Text>();
        coinTemp.GetComponent<CanvasGroup>().alpha = 1;
        coinTemp.SetParent(DynamicCanvas.Instance.GetThisTrnas);
        coinTemp.localScale = Vector3.one;
        coinTemp.localPosition = WorldToUGUI(pos);
        mCoinValue.text = addCoin.ToString();
        coinTemp.GetComponent<CanvasGroup>().DOFade(AlphaVlaue, CoinShowAniTime2);
        coinTemp.DOLocalMoveY(coinTemp.localPosition.y + CoinShowAniAddHight, CoinShowAniTime).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            PoolManager.Pools[mCoinPoolName].Despawn(coinTemp);
        });
    }
    /// <summary>
    /// Build-tool variant. It uses a different pool and label, is placed under the UI frame canvas
    /// as the first sibling so it draws behind that canvas's other children, and rises 250 units
    /// over 1.2 s. Its alpha is not reset.
    /// </summary>
    public void ShowCoinUIAni_BuildToolPanel(Vector2 pos,int addCoin)
    {
        Transform coinTemp = PoolManager.Pools[mCoinBuillPoolName].Spawn(mCoinBuildToolName);
        var mCoinValue = coinTemp.GetChild(1).GetComponent<Text>();
        coinTemp.SetParent(UIPanelManager.Instance.mUIFrameCanvas.transform);
        coinTemp.SetAsFirstSibling();
        coinTemp.localScale =  Vector2.one;
        coinTemp.localPosition = pos;
        mCoinValue.text = addCoin.ToString();
        coinTemp.DOLocalMoveY(coinTemp.localPosition.y + AddYValue, mCoinBuildToolShowTime).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            PoolManager.Pools[mCoinBuillPoolName].Despawn(coinTemp);
        });

    }
    float AddYValue = 250;
    string mCoinBuildToolName = "CoinText_buildTool";
    private string mCoinBuillPoolName = "pool";
    float mCoinBuildToolShowTime =1.2f;

    /// <summary>
    /// Cached main camera. It is re-fetched whenever it compares as null, which in Unity includes a
    /// camera destroyed by a scene change.
    /// </summary>
    Camera mMainCamer;
    /// <summary>
    /// Converts a world point to a centre-origin position in canvas units. The point is projected
    /// to screen pixels, offset from the screen centre, then scaled by the ratio of canvas
    /// sizeDelta to screen size. Example: on a 1080×1920 screen with a 720×1280 canvas, screen
    /// point (810, 960) becomes offset (270, 0) and returns (180, 0). Half the width uses integer
    /// division.
    /// </summary>
    public Vector2 WorldToUGUI(Vector3 pos)
    {
        if (mMainCamer == null)
        {
            mMainCamer = Camera.main;
        }
        var spriteSize = UIPanelManager.Instance.mUIFrameCanvas.GetComponent<RectTransform>().sizeDelta;
        Vector3 uguiPos = mMainCamer.WorldToScreenPoint(pos);
        Vector2 poss;
        poss.x = uguiPos.x - Screen.width / 2;
        poss.y = uguiPos.y - Screen.height / 2;

        Vector2 size;
        size.x = poss.x / Screen.width * spriteSize.x;
        size.y = poss.y / Screen.height * spriteSize.y;
        return size;
    }
    /// <summary>
    /// Same conversion as WorldToUGUI, but the point is projected through UIPanelManager's
    /// uiCamera, for positions that are already in UI space.
    /// </summary>
    public Vector2 UIWorldToUGUI(Vector3 pos)
    {
        if (mMainCamer == null)
        {
            mMainCamer = Camera.main;
        }
        var spriteSize = UIPanelManager.Instance.mUIFrameCanvas.GetComponent<RectTransform>().sizeDelta;
        Vector2 uguiPos = UIPanelManager.Instance.uiCamera.WorldToScreenPoint(pos);
        Vector2 poss;
        poss.x = uguiPos.x - Screen.width / 2;
        poss.y = uguiPos.y - Screen.height / 2;
        Vector2 size;
        size.x = poss.x / Screen.width * spriteSize.x;
        size.y = poss.y / Screen.height * spriteSize.y;

        return size;
    }
    #endregion


    #region 游戏等级相关
    /// <summary>
    /// Whether the game-level click button is shown. GameLvListen writes each change to saved data.
    /// </summary>
    public ReactiveProperty<bool> IsShowGameLvCliclBtn = new ReactiveProperty<bool>(false);
    /// <summary>
    /// Seeds the flag from saved data before subscribing, so the first emission equals the saved
    /// value and triggers no save. A true value activates LevelInfoGuideControl with 5.
    /// </summary>
    public void GameLvListen()
    {
        IsShowGameLvCliclBtn.Value = GameDataMgr.Simple.Data.IsShowGameLevelClickBtn;
        IsShowGameLvCliclBtn.Subscribe(value =>
        {
            if (value)
            {
                LevelInfoGuideControl.Active(5);
            }
            if (value != GameDataMgr.Simple.Data.IsShowGameLevelClickBtn)
            {
                GameDataMgr.Simple.Data.IsShowGameLevelClickBtn = value;
                GameDataMgr.Simple.SaveData();
            }
        });
    }
   
    /// <summary>
    /// Raises the game level by one through UpdateGameLv, hides the level button (the subscription
    /// saves this) and cancels the level guide.
    /// </summary>
    public void GameLvUp()
    {
        UpdateGameLv(GameDataMgr.Simple.Data.GameLevel + 1);
        IsShowGameLvCliclBtn.Value = false;
        LevelInfoGuideControl.Cancel();
    }
    #endregion
    #region 游戏提现
    WithdrawGameLocalData withdrawLocalData;
    /// <summary>
    /// Creates and loads the withdraw data on first access, then publishes the loaded balance and
    /// red coins. Those two update calls read this property again, but the backing field is already
    /// set, so the getter does not run its set-up a second time.
    /// </summary>
    WithdrawGameLocalData mWithdrawLocalData
    {
        get
        {
            if (withdrawLocalData == null)
            {
                withdrawLocalData = new WithdrawGameLocalData();
                withdrawLocalData.Init();
                UpdateGameRmb(0);
                UpdateGameRedCoin(0);
            }
            return withdrawLocalData;
        }
    }
    /// <summary>
    /// 获取用户拥有的人民币
    /// </summary>
    public ReactiveProperty<float> HaveRmb = new ReactiveProperty<float>();
    /// <summary>
    /// 复活币
    /// </summary>
    public ReactiveProperty<int> RedCoin = new ReactiveProperty<int>();
    public ReactiveProperty<float> TargetWithdrawValue = new ReactiveProperty<float>();


    /// <summary>
    /// Adds to the stored balance and republishes it. A zero amount only refreshes HaveRmb and
    /// skips the save. Example: a balance of 0.5 plus 0.12 publishes and saves 0.62.
    /// </summary>
    public void UpdateGameRmb(float addvalue)
    {
        mWithdrawLocalData.mGameData.HaveRmb += addvalue;
        HaveRmb.Value = mWithdrawLocalData.mGameData.HaveRmb;
        if (addvalue == 0)
        {
            return;
        }
        mWithdrawLocalData.SaveData();
    }
    /// <summary>
    /// Same pattern as UpdateGameRmb for red coins: an amount of 0 refreshes RedCoin without
    /// saving.
    /// </summary>
    public void UpdateGameRedCoin(int addvalue)
    {
        mWithdrawLocalData.mGameData.HaveRedCoin += addvalue;
        RedCoin.Value = mWithdrawLocalData.mGameData.HaveRedCoin;
        if (addvalue == 0)
        {
            return;
        }
        mWithdrawLocalData.SaveData();
    }
    /// <summary>
    /// Sets the target withdraw amount, 0.3 by default, publishes it and always saves, even when
    /// the value is unchanged.
    /// </summary>
    public void UpdateTargetWithdrawValue(float value = 0.3f)
    {
        mWithdrawLocalData.mGameData.TargetWithdrawValue = value;
        TargetWithdrawValue.Value = value;
        mWithdrawLocalData.SaveData();
    }

    /// <summary>
    /// Creates the red-value table lazily on first use.
    /// </summary>
    RedValueTabelData RedvalueData
    {
        get
        {
            if (mRedvalueData == null)
            {
                mRedvalueData = new RedValueTabelData();
            }
            return mRedvalueData;
        }
    }
    RedValueTabelData mRedvalueData;
    /// <summary>
    /// The reward depends on the balance passed in; callers in this class pass the current HaveRmb
    /// value.
    /// </summary>
    public float GetGameRedRmb(float nowRmbvalue)
    {
        return RedvalueData.GetRedRmb(nowRmbvalue);
    }
    /// <summary>
    /// Counts a watched video. It raises the lifetime and daily totals, saves both, notifies
    /// CunqianguanMgr and advances the withdraw trackers. The 100 tracker always advances, while
    /// the 150 tracker advances only once the 100 tracker reports IsCompletAll. That check runs
    /// before the 100 tracker's update in the same call, so it reflects the state before this
    /// video.
    /// </summary>
    public void AddVideos(int addvalue)
    {
        Debug.Log("增加视频次数:");
        GameDataMgr.Simple.Data.AllVideos += addvalue;
        GameDataMgr.SimpleDay.Data.DayVideos += addvalue;
        GameDataMgr.Simple.SaveData();
        GameDataMgr.SimpleDay.SaveData();
        CunqianguanMgr.Instance.AddVideos();
        if (mCommondata_100 == null)
        {
            mCommondata_100 = new Withdraw_CommonData.Withdraw_CommonData_100(100);
        }
        if (mCommondata_100.mData.IsCompletAll)
        {
            if (mCommondata_150 == null)
            {
                mCommondata_150 = new Withdraw_CommonData.Withdraw_CommonData_100(150);
            }
            mCommondata_150.UpdateData();
        }

        mCommondata_100.UpdateData();
        // Bumped on every call, so subscribers get a change notice each time.
        VideosUpdate.Value += 1;
    }
    public ReactiveProperty<int> VideosUpdate = new ReactiveProperty<int>(0);


    Withdraw_CommonData.Withdraw_CommonData_100 mCommondata_100;
    Withdraw_CommonData.Withdraw_CommonData_100 mCommondata_150;
    #endregion
    #region 全局变量
    /// <summary>
    /// 是否能操作相机
    /// </summary>
    public bool IsCanControlCamera = true;

    #region 全局装饰物显示
    /// <summary>
    /// Copies the saved ornament totals into the reactive properties. The subscription invokes
    /// SetAllWithdrawConditionListen straight away and again on each later change of
    /// AllGetOrnament.
    /// </summary>
    private void OrnamentSame()
    {
        AllGetOrnament.Value = GameDataMgr.Simple.Data.AllGetOrnament;
        TodayGetOranment.Value = GameDataMgr.SimpleDay.Data.DayGetOrnament;
        AllGetOrnament.Subscribe(value =>
        {
            SetAllWithdrawConditionListen();
        });
    }
    /// <summary>
    /// 用户历史获得装饰
    /// </summary>
    public ReactiveProperty<int> AllGetOrnament = new ReactiveProperty<int>();
    /// <summary>
    /// 今日获得装饰物
    /// </summary>
    public ReactiveProperty<int> TodayGetOranment = new ReactiveProperty<int>();
    /// <summary>
    /// Set by UpdateOrnamentTip before the award panel opens, together with OranmentSprite and
    /// OrnamentName.
    /// </summary>
    public int OrnamentSchdule { get; private set; }
    public Sprite OranmentSprite { get; private set; }
    public string OrnamentName { get; private set; }
    /// <summary>
    /// Adds to both the lifetime and daily ornament counts, republishes them through OrnamentSame
    /// and saves both stores.
    /// </summary>
    public void AddOrnament(int value)
    {
        GameDataMgr.Simple.Data.AllGetOrnament += value;
        GameDataMgr.SimpleDay.Data.DayGetOrnament += value;
        OrnamentSame();
        GameDataMgr.Simple.SaveData();
        GameDataMgr.SimpleDay.SaveData();
    }
    public ReactiveProperty<bool> IsShowOrnamentTip = new ReactiveProperty<bool>(false);


    /// <summary>
    /// Handles collecting a map ornament. Before guide step 15 the ornament is just marked
    /// collected and the listener re-checks, with no reward. Otherwise an AwardPanel opens: closing
    /// it completes the reward at once, while the ad button opens a red packet, free while
    /// OrnametFreeRemains is below OrnamentFreeMax and behind a rewarded video after that. The
    /// counter rises by one per free packet. Example: with a max of 3 and a count of 2, one more
    /// free packet is given and the next one needs a video.
    /// </summary>
    public void UpdateOrnamentTip(string name, Sprite mSprite, int Schdule, MapSchduelListen schduelListen)
    {
        // The shared completion step. It marks the ornament collected for ShowingLevel using
        // OrnamentSchdule as it is when this runs, adds one ornament and some coins, and shows a
        // coin effect at the canvas centre. 0.5 s later it recycles the effect and lets the
        // listener re-check.
        System.Action mDeleg = () =>
        {
            GamePrefabsData.GameScenseOrnamentInfo.UpdateInfo(Singlton<MainGame>.Instance.ShowingLevel, OrnamentSchdule, true);
            Singlton<MainGame>.Instance.AddOrnament(1);
            Singlton<MainGame>.Instance.AddGameCoin(Singlton<GetDataMgr>.Instance.DtGetCoin());
            MEffectInfo effectinfo = EffectMgr.GetEffect("effect_jinbisan");
            Transform effect = effectinfo.GetEffect();
            effect.SetParent(UIPanelManager.Instance.mUIFrameCanvas);
            effect.SetAsLastSibling();
            RectTransform mrect = effect.GetComponent<RectTransform>();
            mrect.anchoredPosition3D = Vector3.zero;
            mrect.localScale = Vector3.one;
            AudioController.Play("jinbisan");
            Observable.Timer(System.TimeSpan.FromSeconds(0.5f)).Subscribe(_1 =>
            {
                effectinfo.RecycleEffect(effect);

                schduelListen.AutoCheckIsShow();
            });
        };
        if (GameDataMgr.Simple.Data.GuideNowStep < 15)
        {
            GamePrefabsData.GameScenseOrnamentInfo.UpdateInfo(Singlton<MainGame>.Instance.ShowingLevel, Schdule, true);
            schduelListen.AutoCheckIsShow();
            return;
        }

        IsShowOrnamentTip.Value = true;
        OranmentSprite = mSprite;
        OrnamentSchdule = Schdule;
        OrnamentName = name;


        AwardData mAwardData = new AwardData(null, OranmentSprite, mClickType =>
        {
            System.Action mShowRedPanel = () =>
            {
                if (GameDataMgr.Simple.Data.OrnametFreeRemains < GameDataMgr.Simple.Data.OrnamentFreeMax)
                {
                    GameDataMgr.Simple.Data.OrnametFreeRemains++;
                    GameDataMgr.Simple.SaveData();
                    var mrmb = GetGameRedRmb(HaveRmb.Value);
                    // This red packet opens straight on its second page; closing or collecting
                    // both credit mrmb and then complete the ornament.
                    RedpanelV2.Data mdata = new RedpanelV2.Data(RedpanelV2.PanelShowType.Two, RedpanelV2.TwoPanelBtnShowType.BtnInfo0, mrmb, (mpanel, mbtn) =>
                    {
                        switch (mbtn)
                        {
                            case RedpanelV2.PanelClickBtn.One_CloseBtn:
                                break;
                            case RedpanelV2.PanelClickBtn.One_OpenBtn:
                                break;
                            case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                                UIPanelManager.Instance.PopPanel();
                                UpdateGameRmb(mrmb);
                                mDeleg();
                                break;
                            case RedpanelV2.PanelClickBtn.Two_GetBtn:
                                UIPanelManager.Instance.PopPanel();
                                UpdateGameRmb(mrmb);
                                mDeleg();
                                break;
                            case RedpanelV2.PanelClickBtn.Two_OpenAginBtn:
                            case RedpanelV2.PanelClickBtn.Two_DirectGetBtn:
                            case RedpanelV2.PanelClickBtn.DoubleGetBtn:
                                break;
                        }
                    });
                    UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, mdata);
                }
                else
                {
                    GameAdControl.Instance.ShowRwAd("zs_lq_video", () =>
                    {
                        var mrmb = GetGameRedRmb(HaveRmb.Value);
                        RedpanelV2.Data mdata = new RedpanelV2.Data(RedpanelV2.PanelShowType.Two, RedpanelV2.TwoPanelBtnShowType.BtnInfo0, mrmb, (mpanel, mbtn) =>
                        {
                            switch (mbtn)
                            {
                                case RedpanelV2.PanelClickBtn.One_CloseBtn:
                                    break;
                                case RedpanelV2.PanelClickBtn.One_OpenBtn:
                                    break;
                                case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                                    UIPanelManager.Instance.PopPanel();
                                    UpdateGameRmb(mrmb);
                                    mDeleg();
                                    break;
                                case RedpanelV2.PanelClickBtn.Two_GetBtn:
                                    UIPanelManager.Instance.PopPanel();
                                    UpdateGameRmb(mrmb);
                                    mDeleg();
                                    break;
                                case RedpanelV2.PanelClickBtn.Two_OpenAginBtn:
                                case RedpanelV2.PanelClickBtn.Two_DirectGetBtn:
                                case RedpanelV2.PanelClickBtn.DoubleGetBtn:
                                    break;
                            }
                        });
                        UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, mdata);
                    });
                }
            };
            switch (mClickType)
            {
                case AwardData.ClickType.CloseBtn:
                    mDeleg();
                    UIPanelManager.Instance.PopPanel();
                    break;
                case AwardData.ClickType.adGetBtn:
                    UIPanelManager.Instance.PopPanel();
                    mShowRedPanel();
                    break;
                case AwardData.ClickType.knowBtn:
                    break;
            }
        });
        // While free red packets remain, the award panel hides its ad icon; the static flag must
        // be set before the panel is pushed.
        if (GameDataMgr.Simple.Data.OrnametFreeRemains < GameDataMgr.Simple.Data.OrnamentFreeMax)
        {
            AwardPanel.IsShowAdIcon = false;
        }
        UIPanelManager.Instance.PushPanel(PanelType.AwardPanel, false, mAwardData);
        IDebug.Log("建筑装饰");
    }

    #endregion
    #region 游戏等级装饰提醒
    /// <summary>
    /// Copies the saved game level into GameLevel and subscribes so each change re-pushes the
    /// withdraw conditions, starting with an immediate run.
    /// </summary>
    private void GameLevelSame()
    {
        GameLevel.Value = GameDataMgr.Simple.Data.GameLevel;
        GameLevel.Subscribe(value =>
        {
            SetAllWithdrawConditionListen();
        });
    }
    /// <summary>
    /// 用户游戏等级
    /// </summary>
    public ReactiveProperty<int> GameLevel = new ReactiveProperty<int>();
    /// <summary>
    /// Sets the level to nowLv outright rather than adding to it, republishes it and saves.
    /// </summary>
    public void UpdateGameLv(int nowLv)
    {
        GameDataMgr.Simple.Data.GameLevel = nowLv;
        GameLevelSame();
        GameDataMgr.Simple.SaveData();
    }

    /// <summary>
    /// Pushes the current player level and lifetime ornament count into every withdraw stage from
    /// the Excel table. Each non-empty condition column is parsed by Enum.Parse, which throws
    /// ArgumentException for text that is not a StageContidionType name. PlayerLevel receives
    /// GameLevel, Ornamental receives AllGetOrnament, and other types are skipped. Example: a
    /// condition1 of "PlayerLevel" with GameLevel 7 calls UpdateNowValue(PlayerLevel, 7). Each
    /// stage is saved after its three columns.
    /// </summary>
    public void SetAllWithdrawConditionListen()
    {
        foreach (var item in EasyExcelExtension.EffDataMgr.GetList<EasyExcelGenerated.WithdrawExcelData>())
        {
            var stageData = Singlton<Withdraw_StageData>.Instance.GetStageCondition(item.WithdrawKey);
            if (!item.condition1.IsNullOrEmpty())
            {
                Withdraw_StageData.StageContidionType type = (Withdraw_StageData.StageContidionType)Enum.Parse(typeof(Withdraw_StageData.StageContidionType), item.condition1);
                switch (type)
                {
                    case Withdraw_StageData.StageContidionType.PlayerLevel:
                        stageData.UpdateNowValue(type, GameLevel.Value);
                        break;
                    case Withdraw_StageData.StageContidionType.Ornamental:
                        stageData.UpdateNowValue(type, AllGetOrnament.Value);
                        break;
                    default:
                        break;
                }
            }
            if (!item.condition2.IsNullOrEmpty())
            {
                Withdraw_StageData.StageContidionType type = (Withdraw_StageData.StageContidionType)Enum.Parse(typeof(Withdraw_StageData.StageContidionType), item.condition2);
                switch (type)
                {
                    case Withdraw_StageData.StageContidionType.PlayerLevel:
                        stageData.UpdateNowValue(type, GameLevel.Value);
                        break;
                    case Withdraw_StageData.StageContidionType.Ornamental:
                        stageData.UpdateNowValue(type, AllGetOrnament.Value);
                        break;
                    default:
                        break;
                }
            }
            if (!item.condition3.IsNullOrEmpty())
            {
                Withdraw_StageData.StageContidionType type = (Withdraw_StageData.StageContidionType)Enum.Parse(typeof(Withdraw_StageData.StageContidionType), item.condition3);
                switch (type)
                {
                    case Withdraw_StageData.StageContidionType.PlayerLevel:
                        stageData.UpdateNowValue(type, GameLevel.Value);
                        break;
                    case Withdraw_StageData.StageContidionType.Ornamental:
                        stageData.UpdateNowValue(type, AllGetOrnament.Value);
                        break;
                    default:
                        break;
                }
            }
            stageData.SaveData();
        }
    }
    #endregion
    #region 从关卡进入背景
    public ReactiveProperty<SkipMgr.SkipType> UsingSkipType = new ReactiveProperty<SkipMgr.SkipType>(SkipMgr.SkipType.Default);
    /// <summary>
    /// Seeds the skin type from saved data, then writes every later change back into the saved data
    /// object.
    /// </summary>
    private void InitUsingSkipType()
    {
        UsingSkipType.Value = GameDataMgr.Simple.Data.UsingSkipType;
        UsingSkipType.Subscribe(value =>
        {
            GameDataMgr.Simple.Data.UsingSkipType = value;
        });
    }

    /// <summary>
    /// Static caches of loaded skin transforms keyed by WorkerOnceBricks, shared by all instances,
    /// so each prefab is loaded from Resources once per key.
    /// </summary>
    static Dictionary<int, Transform> mDic_Res_Default = new Dictionary<int, Transform>(10);
    static Dictionary<int, Transform> mDic_Res_DianWan = new Dictionary<int, Transform>(10);
    /// <summary>
    /// Switches a worker's skin. The type is published, then a skin is taken from the cache for the
    /// current per-trip brick count or loaded and cached. Default uses the first child of
    /// "BuildScene/buildui" followed by WorkerOnceBricks - 1; for example, a count of 3 loads
    /// "buildui2" and caches it under key 3. DianWan loads one fixed prefab and caches it under
    /// every key. Another type leaves mSkins null before ChangeSkin is called.
    /// </summary>
    public void UpdateUsingSkipType(Transform t, SkipMgr.SkipType type)
    {
        ProfilerSample.BeginSample("UpdateUsingSkipType");
        UsingSkipType.Value = type;
        int WorkerIndex = GameDataMgr.Simple.Data.WorkerOnceBricks;
        Transform mSkins=null;
        switch (type)
        {
            case SkipMgr.SkipType.Default:
                mSkins = mDic_Res_Default.TryGet(WorkerIndex);
                if (mSkins == null)
                {
                    mSkins = Resources.Load<GameObject>("BuildScene/buildui" + (GameDataMgr.Simple.Data.WorkerOnceBricks - 1)).transform.GetChild(0);
                    mDic_Res_Default.Add(WorkerIndex, mSkins);
                }
                break;
            case SkipMgr.SkipType.DianWan:
                mSkins = mDic_Res_DianWan.TryGet(WorkerIndex);
                if (mSkins == null)
                {
                    mSkins = Resources.Load<GameObject>("renwu/gaojigongren1").transform;
                    mDic_Res_DianWan.Add(WorkerIndex, mSkins);
                }
                break;
        }
        ChangeSkinTools.ChangeSkin(t
            , mSkins);
        ProfilerSample.EndSample();
    }
    #endregion
    #endregion
    #region 点击红包弹窗
    /// <summary>
    /// Counter kept in PlayerPrefs with a default of 1, so the video/interstitial alternation in
    /// InitBuildingSchduleReward carries across sessions.
    /// </summary>
    public int GamePlayprefabkey_zj_video { get { return PlayerPrefs.GetInt(ZJ_VideoKey, 1); } set { PlayerPrefs.SetInt(ZJ_VideoKey, value); } }
    private const string ZJ_VideoKey = "GamePlayprefabkey_zj_video";
    #endregion
    #region 特效
    /// <summary>
    /// Effect used by ShowLiuguangEffect; PlayEffect and ClickScreen take their effect names as
    /// parameters instead.
    /// </summary>
    string effectName = "effect_GameShare";
    /// <summary>
    /// Places a pooled effect at the parent's origin at unit scale and recycles it after 1 s.
    /// </summary>
    public void PlayEffect(string effectName, Transform parent)
    {
        MEffectInfo BtneffectInfo = EffectMgr.GetEffect(effectName);
        var effect = BtneffectInfo.GetEffect();
        effect.SetParent(parent);
        effect.localPosition = Vector3.zero;
        effect.localScale = Vector3.one;
        Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            BtneffectInfo.RecycleEffect(effect);
        });
    }
    /// <summary>
    /// Places a pooled effect where the mouse is, projected through the UI camera at depth 1, and
    /// recycles it after 0.3 s.
    /// </summary>
    public void ClickScreen(string effectName, Transform parent)
    {
        MEffectInfo BtneffectInfo = EffectMgr.GetEffect(effectName);
        var effect = BtneffectInfo.GetEffect();
        effect.SetParent(parent);
        effect.localScale = Vector3.one;
        effect.position = UIPanelManager.Instance.uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
        Observable.Timer(System.TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
        {
            BtneffectInfo.RecycleEffect(effect);
        });
    }

    /// <summary>
    /// Sends 2 to 4 trail effects from startPos to targetPos, since the integer Random.Range
    /// excludes 5. Each follows its own curved 1 s CatmullRom path and is recycled when it arrives.
    /// The callback fires at 0.8 s, before the trails finish.
    /// </summary>
    public void ShowLiuguangEffect(Vector3 startPos,Vector3 targetPos,System.Action callback = null)
    {
        int effectnumbers = UnityEngine.Random.Range(2, 5);
        MEffectInfo mEffectInfo = EffectMgr.GetEffect(effectName);
        for (int i = 0; i < effectnumbers; i++)
        {
            var mEffect = mEffectInfo.GetEffect();
            mEffect.position = startPos;
            mEffect.DOPath(GetRandom(startPos, targetPos), 1,PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(()=>
            {
                mEffectInfo.RecycleEffect(mEffect);
            });
        }
        Observable.Timer(TimeSpan.FromSeconds(0.8f)).Subscribe(_ =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }
     /// <summary>
     /// Builds a three-point path whose midpoint is jittered. x varies by up to the half-distance
     /// in x and y by up to 0.75 of the half-distance in y, while z is unchanged. Example: from
     /// (0,0,0) to (4,2,0) the midpoint (2,1,0) moves by up to ±2 in x and ±0.75 in y.
     /// </summary>
     Vector3[] GetRandom(Vector3 a, Vector3 b)
    {
        Vector3 c = (a + b) * 0.5f;
        var mx = (a.x - c.x);
        var my = (a.y - c.y) * 0.75f;
        c.x += UnityEngine.Random.Range(-mx, mx);
        c.y += UnityEngine.Random.Range(-my, my);
        return new Vector3[] { a, c, b };
    }
    #endregion

    #region 延迟提现界面优化
    /// <summary>
    /// Finds AirbubbleCanvas under UICanvas and caches it. If it is not found this returns null and
    /// searches again on the next access.
    /// </summary>
    public GameObject GetAirBubbleCanvas
    {
        get
        {
            if (mAirbubbleCanvas == null)
            {
                var mCanvas =  GameObject.Find("UICanvas").transform.Find("AirbubbleCanvas");
                if(mCanvas != null)
                {
                    mAirbubbleCanvas = mCanvas.gameObject;
                }              
            }
            return mAirbubbleCanvas;
        }
    }
    GameObject mAirbubbleCanvas;
    /// <summary>
    /// Does nothing when the air-bubble canvas cannot be found.
    /// </summary>
    public void IsShowAirbubbleCanvas(bool isShow)
    {
        if(GetAirBubbleCanvas == null)
        {
            return;
        }
        GetAirBubbleCanvas.SetActive(isShow);
    }
    #endregion
    #region 屏幕震动开关
    /// <summary>
    /// Value passed to AndroidApiExtension.Shake on each screen tap while shaking is switched on.
    /// </summary>
    static int mShakeTime = 30;
    #endregion
    #region 显示金币增加借口

    static string mCoinPoolName = "DynamicCanvas";
    /// <summary>
    /// The coin label rises this many units over CoinShowAniTime seconds.
    /// </summary>
    const float CoinShowAniAddHight = 60;
    const float CoinShowAniTime = 0.8f;
    static string mCoinName = "CoinText";

    /// <summary>
    /// Captured in UIInit from a pooled coin label; nullColor is the same colour with alpha 0.
    /// </summary>
    Color textColor;
    const float CoinShowAniTime2 = 0.8f;
    /// <summary>
    /// The fade ends at this alpha, so the label is still partly visible when it is despawned.
    /// </summary>
    const float AlphaVlaue = 0.8f;
    Color nullColor;

    #endregion
    #region 背景继续生成建筑工具

    const string mBackgourBuilds_key = "BuildBackgound_Localkey";
    static string mBuildTip = "已经打造成功一个工具碎片,请查看";
    /// <summary>
    /// Background-built tool pieces, read from and written to PlayerPrefs on every access, so the
    /// count survives restarts.
    /// </summary>
    public int GetHadBuilds
    {
        get
        {
            return PlayerPrefs.GetInt(mBackgourBuilds_key, 0);
        }
        set
        {
            PlayerPrefs.SetInt(mBackgourBuilds_key, value);
        }
    }
    /// <summary>
    /// 背景建筑工具开始滚动
    /// </summary>
    public ReactiveProperty<bool> BuildScenseIsRunBackgound = new ReactiveProperty<bool>(true);
    /// <summary>
    /// Base interval for background building, passed through UnRixTimeMgr.GetDelaySecondTime.
    /// </summary>
    float mBackgroupBuildSpeed = 12;

    /// <summary>
    /// 当前是否在加速
    /// </summary>
    public ReactiveProperty<bool> BuildToolIsSpeeding = new ReactiveProperty<bool>(false);
    /// <summary>
    /// Builds tool pieces in the background while BuildScenseIsRunBackgound is true. The property
    /// starts true, so the interval begins as soon as GameInit subscribes. Each tick adds 1 to
    /// GetHadBuilds, or 3 while BuildToolIsSpeeding is true; with exact 12 s ticks, 36 s gives 3
    /// pieces, or 9 while speeding. ReactiveProperty skips repeated equal values, so setting true
    /// again does not start a second interval.
    /// </summary>
    public void BackgoundBuildToolDebris()
    {
        System.IDisposable mObser = null;
        BuildScenseIsRunBackgound.Subscribe(value =>
        {
            if (value)
            {
                mObser = Observable.Interval(UnRixTimeMgr.GetDelaySecondTime(mBackgroupBuildSpeed)).Subscribe(_ =>
                {
                    if (BuildToolIsSpeeding.Value)
                    {
                        GetHadBuilds += 3;
                    }
                    else
                    {
                        GetHadBuilds += 1;
                    }
                });
            }
            else
            {
                // Setting the flag to false disposes the running interval.
                mObser.Dispose();
            }
        });
    }


    #endregion
    #region 获取唯一ID
    /// <summary>
    /// Requests the Android ID asynchronously; mAndroidID stays null until the callback publishes
    /// it.
    /// </summary>
    public void GetAndroidID()
    {
        GameAdControl.Instance.GetAndroidID(msg=> 
        {        
            mAndroidID.Value = msg;
        });
    }
    public ReactiveProperty<string> mAndroidID = new ReactiveProperty<string>();
    #endregion
}
