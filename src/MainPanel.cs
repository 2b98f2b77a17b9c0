/*
 * Runs the main game screen. It checks the coin balance before each income, worker or speed
 * upgrade, keeps the button art and tip effects matched to what the player can afford, and reveals
 * entry buttons as the guide step advances. Most updates are pushed: Start subscribes to reactive
 * values on MainGame, GuideMgr, GameBuildingMgr and others, and each successful upgrade ends in
 * RefreshUI. Video buff offers arrive through RandomVideoBuffSender; an unclaimed offer drains for
 * mIconStandTime, a claimed one starts the shared countdown in ActiveBuffCountDown, and setting
 * the sender back to None collapses everything. The lifecycle overrides slide the top, right and
 * bottom groups in and out with EnterAni and ExitAni, and show the post-guide entries only after
 * guide step 12.
 */
#region 命名空间
using Assets.TelroBex.QMHDUIModel.Cunqianguang;
using Assets.CydaVex.Scripts.UI.UIWithdrawLog;
using DG.Tweening;
using GameTime;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Utils.Animation;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static MainGame;
#endregion

/// <summary>
/// 主界面
/// </summary>
public class MainPanel : BasePanel
{
    #region 组件管理
    /// <summary>
    /// Assigned in MAwake; if a second MainPanel awakes, it replaces the first in this static
    /// field.
    /// </summary>
    public static MainPanel Instance;
    public Text incomeLv;
    public Text wokerLv;
    public Text speedLv;
    public Button incomeBtn;
    public Button wokerBtn;
    public Button speedBtn;
    public Button buildBtn;
    /// <summary>
    /// Shown by CheckBuildToolRedCollect when its collector reports remaining reds above zero,
    /// hidden otherwise.
    /// </summary>
    public Transform BuildToolRedTip;
    public Text coinText;
    /// <summary>
    /// Pulsed to 1.1 scale and back by the coin subscription in Start each time the balance
    /// changes.
    /// </summary>
    public Transform CoinArea;

    [Tooltip("地图进入")]
    public Button MapEnterBtn;

    [Tooltip("视频超人")]
    public Button VideoSupmerMan;

    [Tooltip("视频加速")]
    public Button VideoSpeedUp;

    [Tooltip("视频金砖")]
    public Button VideoGoldBrick;

    [Tooltip("装饰")]
    public Button OrnamentBtn;

    [Tooltip("临时工")]
    public Button TemproraryBtn;

    [Tooltip("幸运转盘")]
    public Button LuckTableBtn;

    [Tooltip("明日领取:预约按钮")]
    public Button OrderBtn;

    [Tooltip("预定文本显示")]
    public Text OrderText;

    /// <summary>
    /// Fill is BuildingSchdule.Value * 0.01, set by BrickRemainSliderInit, so a schedule value of
    /// 40 gives a fill of 0.4; BrickRemainInfo shows the text pushed by BuildingBricInfo.
    /// </summary>
    [Tooltip("砖块剩余数量")]
    public Image BrickRemainSlider;
    public Text BrickRemainInfo;

    [Tooltip("签到按钮")]
    public Button SigninBtn;
    public Transform SignTip;

    /// <summary>
    /// Each tap spawns a click effect, counts guide taps at step 8 and then calls
    /// MainGame.ListenScreenBeClick.
    /// </summary>
    [Tooltip("点击空白屏幕加速")]
    public Button ClickScreen;

    /// <summary>
    /// GameLevelControl looks up the children "ClickBtn", "Slider", "TipIcon", "Text" and "DoAnim"
    /// by name, so these must exist under LvInfo; a missing child makes Find return null and the
    /// following call throws.
    /// </summary>
    [Tooltip("等级信息")]
    public Transform LvInfo;

    /// <summary>
    /// Spun one full turn every 1.3 s by the interval set up in Start.
    /// </summary>
    public Transform LucalTabelBg;

    /// <summary>
    /// Made visible in Start only when GameSwitch.GetTestModel is true.
    /// </summary>
    public Button GameQABtn;

    /// <summary>
    /// UpdateIncomeUI, UpdateWorkerUI and UpdateSpeedUI read indexes 0, 1 and 2 as the unaffordable
    /// sprites, so the array needs at least three entries.
    /// </summary>
    public Sprite[] BtnSprits;

    [Tooltip("游戏分红入口")]
    public Button GameShareEnterBtn;
    /// <summary>
    /// Follows GameShareRedDataMgr.IsShowTip each time the panel enters or resumes.
    /// </summary>
    public Transform GameShareTip;
    #endregion

    #region 动画属性
    /// <summary>
    /// Groups the slide groups: EnterAni moves each one to its TargetPos and ExitAni back to its
    /// StartPos.
    /// </summary>
    [Serializable]
    public class AniObj
    {
        public AniInfoSettin UpToShow;
        public AniInfoSettin LeftToShow;
        public AniInfoSettin RightToShow;
        public AniInfoSettin DownToShow;
    }
    [Serializable]
    public class AniInfoSettin
    {
        public Transform Trans;
        public MoveType Type;
        /// <summary>
        /// Both positions are applied as anchoredPosition of the RectTransform on Trans, so Trans
        /// must carry a RectTransform or GetComponent returns null.
        /// </summary>
        public Vector3 StartPos;
        public Vector3 TargetPos;
    }
    public enum MoveType
    {
        Transfrom,
        RectTransfrom,
    }
    public AniObj MAniobj;

    private float setpTime = 0;
    private float exitTime = 0;

    /// <summary>
    /// Length of each slide and also the value EnterAni and ExitAni hand back; the guide step 12
    /// handler and OnSume wait this long before acting.
    /// </summary>
    private float AniDurTime = 0.35f;
    /// <summary>
    /// Shared easing for all three slide groups in both directions.
    /// </summary>
    private Ease mEase = Ease.OutSine;

    //第一阶段动画偏移
    private static Vector3 offset = new Vector3(0, -45, 0);

    #endregion

    #region 初始化
    /// <summary>
    /// Hides the video buff, ornament, lucky wheel and sign-in entries while the guide is below
    /// step 12; the step 12 handler in Start turns them back on.
    /// </summary>
    public void Step1()
    {
        VideoSupmerMan.gameObject.SetActive(false);
        VideoSpeedUp.gameObject.SetActive(false);
        VideoGoldBrick.gameObject.SetActive(false);
        OrnamentBtn.gameObject.SetActive(false);
        LuckTableBtn.gameObject.SetActive(false);
        SigninBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 放大开关
    /// </summary>
    public void DoZoom(Transform transform)
    {
        // Adds 0.1 to the scale over 0.15 s and yoyos once, so a parent at scale 1 goes to 1.1 and
        // back to 1 in 0.3 s; because blendable tweens add together, rapid taps each remove their
        // own 0.1 and the scale does not drift.
        transform.DOBlendableScaleBy(Vector3.one * 0.1f, 0.15f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
    }

    /// <summary>
    /// Below activeLv the result is false and the counter is left alone. From activeLv on, a
    /// PlayerPrefs counter that persists between sessions makes every showDis-th call return true:
    /// with showDis 3 the counter values 0, 1, 2, 3 give true, false, false, true. showDis must not
    /// be zero, since the modulo would throw.
    /// </summary>
    public bool WorkerUpIsShowRedPanel(int activeLv, int showDis = 1)
    {
        bool isShow = false;
        if (GameDataMgr.Simple.Data.WokerLevel < activeLv)
        {
            isShow = false;
        }
        else
        {
            // This key is separate from the interstitial key in WorkerUpIsShowInterAD, so the two
            // cadences count independently.
            string saveKey = "WorkerControlShowRed";
            var showCountOld = PlayerPrefs.GetInt(saveKey, 0);
            if (showCountOld % showDis == 0)
            {
                isShow = true;
            }
            else
            {
                isShow = false;
            }
            // The counter is bumped after the check, so the first eligible call (counter 0)
            // returns true.
            PlayerPrefs.SetInt(saveKey, showCountOld + 1);
        }
        return isShow;
    }

    /// <summary>
    /// Same counting as WorkerUpIsShowRedPanel but with its own PlayerPrefs key and no default for
    /// showDis.
    /// </summary>
    public bool WorkerUpIsShowInterAD(int activeLv, int showDis)
    {
        bool isShow = false;
        if (GameDataMgr.Simple.Data.WokerLevel < activeLv)
        {
            isShow = false;
        }
        else
        {
            string saveKey = "WorkerControlIniterAd";
            var showCountOld = PlayerPrefs.GetInt(saveKey, 0);
            if (showCountOld % showDis == 0)
            {
                isShow = true;
            }
            else
            {
                isShow = false;
            }
            PlayerPrefs.SetInt(saveKey, showCountOld + 1);
        }

        return isShow;
    }

    void SigninBtnLogic()
    {
        UIPanelManager.Instance.PushPanel(PanelType.SignPanel,false);
    }

    void OrderBtnClick()
    {
    }

    void LuckTableClick()
    {
        // Records the "lucky_icon" event before opening the lottery panel.
        UmengDisMgr.Instance.CountOnNumber("lucky_icon", null);
        UIPanelManager.Instance.PushPanel(PanelType.LottryPanel,false);
    }

    void BrickRemainSliderInit()
    {
        // The fill is read from BuildingSchdule only when BuildingBricInfo emits, so the bar moves
        // only when the info text changes.
        Singlton<GameBuildingMgr>.Instance.BuildingBricInfo.Subscribe(value =>
        {
            BrickRemainSlider.fillAmount = Singlton<GameBuildingMgr>.Instance.BuildingSchdule.Value * 0.01f;
            BrickRemainInfo.text = value;
        }).AddTo(this);
    }
    #endregion

    #region 按钮操作

    #region 唤醒流程

    /// <summary>
    /// 嘎嘎唤醒
    /// </summary>
    protected override void MAwake()
    {
        // Set first so anything reached later in awake or from other components can find the
        // panel.
        Instance = this;
        // Must run before any Update*UI call swaps a button sprite; otherwise the unaffordable
        // sprite would be stored as the default and never restored.
        InintDefalutSprite();
        // The panel starts hidden; OnEnter and OnSume call ShowPanel.
        HidePanel();
        CunqianInit();
    }

    /// <summary>
    /// 逻辑开始
    /// </summary>
    private void Start()
    {
        IDebug.Log("GuideNowStep" + GameDataMgr.Simple.Data.GuideNowStep);
        // Below guide step 15 the guide manager starts and the guide panel opens on top; below
        // step 12 the extra entries are also hidden through Step1.
        if (GameDataMgr.Simple.Data.GuideNowStep < 15)
        {
            Singlton<GuideMgr>.Instance.Init();
            UIPanelManager.Instance.PushPanel(PanelType.GuidePanel,false);
            if (GameDataMgr.Simple.Data.GuideNowStep < 12)
            {
                Step1();
            }
        }
        //进行引导小人动画的分部
        Singlton<GuideMgr>.Instance.guideStep.Subscribe((int vaule) =>
        {
            switch (vaule)
            {
                // Reaching step 12 reveals the hidden entries, then slides the groups out and back
                // in so the revealed buttons animate into place.
                case 12:
                    VideoSupmerMan.gameObject.SetActive(true);
                    VideoSpeedUp.gameObject.SetActive(true);
                    VideoGoldBrick.gameObject.SetActive(true);
                    OrnamentBtn.gameObject.SetActive(true);
                    LuckTableBtn.gameObject.SetActive(true);
                    SigninBtn.gameObject.SetActive(true);
                    GameShareEnterBtn.gameObject.SetActive(true);
                    float mTime;

                    ExitAni(out mTime);
                    // Waiting AniDurTime lets the enter slide start only after the exit
                    // slide has finished. Starting both at once would make the two tweens fight
                    // over the same anchored positions.
                    Observable.Timer(
                    TimeSpan.FromSeconds(AniDurTime)).Subscribe(_ =>
                    {
                        float enterTime;
                        EnterAni(out enterTime);
                    });
                    // Advances the guide once the entries are revealed.
                    Singlton<GuideMgr>.Instance.AddStep();
                    IDebug.Log("NextBtnOnclick" + Singlton<GuideMgr>.Instance.guideStep.Value);
                    break;
                default:
                    break;
            }
        }).AddTo(this);
        //空白屏幕点击
        ClickScreen.onClick.AddListener(() =>
        {
            Singlton<MainGame>.Instance.ClickScreen("effect_dianji", UIPanelManager.Instance.mUIFrameCanvas.transform);
            // At guide step 8 each tap hides the guide finger and character and counts the tap;
            // the third tap (clickScreen reaching 3) advances the guide.
            if (GameDataMgr.Simple.Data.GuideNowStep == 8)
            {
                Singlton<GuideMgr>.Instance.clickScreen++;
                var panel = UIPanelManager.Instance.GetBasePanel(PanelType.GuidePanel).GetComponent<GuidePanel>();
                panel.finger.gameObject.SetActive(false);
                panel.people.gameObject.SetActive(false);
                if (Singlton<GuideMgr>.Instance.clickScreen == 3)
                {
                Singlton<GuideMgr>.Instance.AddStep();
                }
            }
            // Runs for every tap, inside the guide or not.
            Singlton<MainGame>.Instance.ListenScreenBeClick();
        });
        //打造按钮点击
        buildBtn.ButtonAddListener(() =>
        {
            // A MakingLevel of 1 or less keeps tool building locked and shows a tip; level 2
            // unlocks it. The map button uses the same rule.
            if (GameDataMgr.Simple.MakingLevel <= 1)
            {
                ShowPublicTip.Instance.Show("工具打造 第2关解锁");
                return;
            }
            Singlton<MainGame>.Instance.LoadToolBuild();
            UmengDisMgr.Instance.CountOnNumber("tool_icon", null);
        });
        //收益升级按钮点击 && 检测当前金额
        incomeBtn.ButtonAddListener(() =>
        {
            //检测点击时金额是否大于升级所需金额
            if (Singlton<MainGame>.Instance.GameCoins.Value < Singlton<GetDataMgr>.Instance.IncomeUpgrade())
            {
                // Before guide step 10 a short balance does nothing, so no LevelUpPanel opens
                // during those steps; from step 10 on it sets LevelUpPanel.IsClickInconBtn and
                // opens LevelUpPanel.
                if (GameDataMgr.Simple.Data.GuideNowStep < 10)
                    return;
                //说明不够金额升级，弹出界面
                LevelUpPanel.IsClickInconBtn = true;
                //马上就返回跳转
                UIPanelManager.Instance.PushPanel(PanelType.LevelUpPanel,false);
                return;
            }
            // Reached only when the balance covers the cost; with 500 coins and a cost of 300 the
            // deduction below leaves 200.
            DoZoom(incomeBtn.transform.parent);
            Singlton<MainGame>.Instance.PlayEffect("effect_sppdup", incomeBtn.transform.parent);
            //扣掉升级时所需纸币
            Singlton<MainGame>.Instance.AddGameCoin(-Singlton<GetDataMgr>.Instance.IncomeUpgrade());
            //登记收益等级加成与刷新界面
            Singlton<MainGame>.Instance.UpdateWorkerIncomeLevelLv(1);
            // The event payload joins income level and making level, for example "5_3".
            UmengDisMgr.Instance.CountOnPeoples("money_up", GameDataMgr.Simple.Data.IncomeLevel + "_" + GameDataMgr.Simple.MakingLevel);
            // Re-reads all three costs and levels after the change, since the cost read before the
            // deduction is no longer current.
            RefreshUI();
        });
        //实例化工人等级按钮，并且设置一个方法
        wokerBtn.ButtonAddListener(() =>
        {
            //检查是否达到金额条件
            if (Singlton<MainGame>.Instance.GameCoins.Value < Singlton<GetDataMgr>.Instance.WokerUpgrade())
            {
                if (GameDataMgr.Simple.Data.GuideNowStep < 10)
                    return;
                //提示金额不足
                LevelUpPanel.IsClickInconBtn = true;
                //说明不够金额升级，弹出界面
                UIPanelManager.Instance.PushPanel(PanelType.LevelUpPanel,false);
                return;
            }
            // Same flow as income, but the worker level is raised directly on the saved data and
            // passed on to the sign-in task data and ClickDownBtnRed before MainGame.BuyWorker
            // runs.
            DoZoom(wokerBtn.transform.parent);
            Singlton<MainGame>.Instance.PlayEffect("effect_sppdup", wokerBtn.transform.parent);
            //进入扣钱
            Singlton<MainGame>.Instance.AddGameCoin(-Singlton<GetDataMgr>.Instance.WokerUpgrade());
            //增加工人等级
            GameDataMgr.Simple.Data.WokerLevel++;
            //签到解锁
            WithdrawSignDataMgr.Instance.SetTypeData(WithdrawSignDataMgr.Type.WorkerLv,
                GameDataMgr.Simple.Data.WokerLevel);
            // Hands the new worker level to ClickDownBtnRed.
            ClickDownBtnRed.Instance.AddClicks(GameDataMgr.Simple.Data.WokerLevel);
            //登记增加工人等级
            Singlton<MainGame>.Instance.BuyWorker();
            UmengDisMgr.Instance.CountOnPeoples("worker_up", GameDataMgr.Simple.Data.WokerLevel + "_" + GameDataMgr.Simple.MakingLevel);
            RefreshUI();
        });
        //实例化速度等级按钮，并且进入一个方法
        speedBtn.ButtonAddListener(() =>
        {
            //升级加速判断金币是否大于等于升级金币
            if (Singlton<MainGame>.Instance.GameCoins.Value < Singlton<GetDataMgr>.Instance.SpeedUpgrade())
            {
                if (GameDataMgr.Simple.Data.GuideNowStep < 10)
                    return;
                //说明不够金额升级，弹出界面
                LevelUpPanel.IsClickInconBtn = true;
                UIPanelManager.Instance.PushPanel(PanelType.LevelUpPanel,false);
                //提示金额不足
                return;
            }
            DoZoom(speedBtn.transform.parent);
            Singlton<MainGame>.Instance.PlayEffect("effect_sppdup", speedBtn.transform.parent);
            //扣钱
            Singlton<MainGame>.Instance.AddGameCoin(-Singlton<GetDataMgr>.Instance.SpeedUpgrade());
            //登记速度等级加成与刷新界面
            Singlton<MainGame>.Instance.UpdateWokerSpeedLv(1);
            UmengDisMgr.Instance.CountOnPeoples("speed_up", GameDataMgr.Simple.Data.WokerLevel + "_" + GameDataMgr.Simple.MakingLevel);
            RefreshUI();
            // The speed upgrade alone also calls ListenScreenBeClick after refreshing.
            Singlton<MainGame>.Instance.ListenScreenBeClick();
        });

        //按钮点击进加载地图
        MapEnterBtn.ButtonAddListener(() =>
        {
            // Same level 2 lock as the build button.
            if (GameDataMgr.Simple.MakingLevel <= 1)
            {
                ShowPublicTip.Instance.Show("地图 第2关解锁");
                return;
            }
            UIPanelManager.Instance.PushPanel(PanelType.MapPanel);
            UmengDisMgr.Instance.CountOnNumber("map_icon",null);
        });

        //视频UFF效果
        VideoBuffSetting();

        OrnamentBtn.ButtonAddListener(() =>
        {
            UmengDisMgr.Instance.CountOnNumber("decorate_icon", null);
            UIPanelManager.Instance.PushPanel(PanelType.OrnamentPanel,false);
        });

        SigninBtn.ButtonAddListener(SigninBtnLogic);
        #endregion

        //缩放动画
        incomeBtn.transform.GetImage();
        wokerBtn.transform.GetImage();
        speedBtn.transform.GetImage();
        // These three locals are captured by the coin subscription; the flag keeps a single scale
        // pulse running at a time.
        Vector3 mCoinBigScale = new Vector3(1.1f, 1.1f, 1.1f);
        float mCoinAniTime = .1f;
        bool mCoinIsPlayingAni = false;
        Singlton<MainGame>.Instance.GameCoins.Subscribe(value =>
        {
            coinText.SetText(value);
            //动画部分
            if (!mCoinIsPlayingAni)
            {
                mCoinIsPlayingAni = true;
                // Scales up for 0.1 s and back for 0.1 s and clears the flag only after returning,
                // so coin changes during those 0.2 s update the text but start no new pulse.
                CoinArea.DOScale(mCoinBigScale, mCoinAniTime).OnComplete(() =>
                {
                    CoinArea.DOScale(Vector3.one, mCoinAniTime).OnComplete(() =>
                    {
                        mCoinIsPlayingAni = false;
                    });

                });
            }
            // Re-checks all three upgrades against the new balance. These calls use the
            // TipEffectAniControl fields that RefreshUI fills on its first run.
            UpdateIncomeUI(value, Singlton<GetDataMgr>.Instance.IncomeUpgrade());
            UpdateWorkerUI(value, Singlton<GetDataMgr>.Instance.WokerUpgrade());
            UpdateSpeedUI(value, Singlton<GetDataMgr>.Instance.SpeedUpgrade());
        }).AddTo(this);

        //幸运点击
        LuckTableBtn.ButtonAddListener(LuckTableClick);
        OrderBtn.ButtonAddListener(OrderBtnClick);

        //砖块剩余量初始化
        BrickRemainSliderInit();

        GameLevelControl();
        Vector3 targetRota = new Vector3(0, 0, -360);
        float rotattime = 0.75f;
        // A 0.75 s spin every 1.3 s leaves the wheel background still for 0.55 s between spins;
        // FastBeyond360 makes a target of -360 a full turn instead of no change.
        Observable.Interval(
                    TimeSpan.FromSeconds(1.2f + .1f)).Subscribe((long _) => {
                    LucalTabelBg.DORotate(targetRota, rotattime, RotateMode.FastBeyond360).SetEase(Ease.InOutBack);
        }).AddTo(this);

        GameQABtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PushPanel(PanelType.GameQA);
        });
        // The QA entry is shown only in test mode.
        if (GameSwitch.GetTestModel)
        {
            GameQABtn.gameObject.SetActive(true);
        }
        else
        {
            GameQABtn.gameObject.SetActive(false);
        }

        // SignTip is shown while OnLineControl reports an update and hidden otherwise.
        Singlton<OnLineControl>.Instance.IsHaveUpdate.Subscribe(value =>
        {
            if (value)
            {
                SignTip.ShowCanvasGroup();
            }
            else
            {
                SignTip.HideCanvasGroup();
            }
        }).AddTo(this);

        GameShareEnterBtn.ButtonAddListener(delegate {
            UIPanelManager.Instance.PushPanel(PanelType.GameShareRed, false);
                });

        Singlton<AutoBroadcastMgr>.Instance.InitWithdrawBroadcast(3f, transform.parent);

        WithdrawSignBtnSetting();
        CunqianguanMgr.Instance.Init();
        WithdrawLogData.Init();
    }

   

    /// <summary>
    /// Filled on the first CheckGameShareData call from GameShareRedDataMgr and reused afterwards.
    /// </summary>
    GameShareRedData mdata;

    /// <summary>
    /// 检测分红领取数据表
    /// </summary>
    void CheckGameShareData()
    {
        // Moves share-reward entries to Achieve for buildings that are now completed, and saves
        // the data once if any entry was set.
        if (mdata == null)
        {
            mdata = Singlton<GameShareRedDataMgr>.Instance.ShareRedData;
        }
        //主要检测待领取->已完成
        var mAll_BuildInfoData = GameDataMgr.Complex.Data.mDic_BuildingInfo;
        var mDic = mdata.mShareRedData.Dic_GetState;

        bool isSave = false;
        foreach (var item in mAll_BuildInfoData)
        {
            // An entry is set to Achieve only if its building is completed, the key exists in the
            // state map and the state is not HadGet; buildings with no entry are skipped and
            // HadGet entries stay as they are.
            if (item.Value.IsCompleted && mDic.ContainsKey(item.Key) && mDic[item.Key] != GameShareRedData.GetState.HadGet)
            {
                mDic[item.Key] = GameShareRedData.GetState.Achieve;
                isSave = true;
            }
        }

        // Saving once after the loop avoids a write per changed entry.
        if(isSave)
        {
            mdata.SaveData();
        }

        bool isShowTip = false;
        foreach (var item in mDic)
        {
            if (item.Value == GameShareRedData.GetState.Achieve)
            {
                isShowTip = true;
                break;
            }
        }
    }

    /// <summary>
    /// 进入动画
    /// </summary>
    void EnterAni(out float delayTime)
    {
        // The value handed back is always AniDurTime, whether or not a banner offset applies.
        delayTime = AniDurTime;
        // Height divided by width: a 1080x2340 screen gives about 2.17, so the top and right
        // groups get offset (0, -45, 0); a 1080x1920 screen gives about 1.78 and no offset.
        float nScreenScale = ((float)Screen.height / Screen.width);
        Vector3 bannerShowOffset = Vector3.zero;
        if (nScreenScale > 2)
        {
            bannerShowOffset = offset;
        }
        MAniobj.UpToShow.Trans.GetComponent<RectTransform>().DOAnchorPos(MAniobj.UpToShow.TargetPos + bannerShowOffset, AniDurTime).SetEase(mEase);
        MAniobj.RightToShow.Trans.GetComponent<RectTransform>().DOAnchorPos(MAniobj.RightToShow.TargetPos + bannerShowOffset, AniDurTime).SetEase(mEase);
        // The bottom group never receives the offset.
        MAniobj.DownToShow.Trans.GetComponent<RectTransform>().DOAnchorPos(MAniobj.DownToShow.TargetPos, AniDurTime).SetEase(mEase);
    }

    /// <summary>
    /// Mirrors EnterAni but slides to StartPos, with the same aspect-ratio offset on the top and
    /// right groups.
    /// </summary>
    void ExitAni(out float delayTime)
    {
        Vector3 bannerShowOffset = Vector3.zero;
        float nScreenScale = ((float)Screen.height / Screen.width);
        if (nScreenScale > 2)
        {
            bannerShowOffset = offset;
        }
        delayTime = AniDurTime;
        MAniobj.UpToShow.Trans.GetComponent<RectTransform>().DOAnchorPos(MAniobj.UpToShow.StartPos + bannerShowOffset, AniDurTime).SetEase(mEase);
        MAniobj.RightToShow.Trans.GetComponent<RectTransform>().DOAnchorPos(MAniobj.RightToShow.StartPos + bannerShowOffset, AniDurTime).SetEase(mEase);
        MAniobj.DownToShow.Trans.GetComponent<RectTransform>().DOAnchorPos(MAniobj.DownToShow.StartPos, AniDurTime).SetEase(mEase);
    }

    //刷新界面数据
    public void RefreshUI()
    {
        //刷新纸币数值
        coinText.SetText(GameDataMgr.Simple.Data.Coin);
        // Updates the limited-time entry first, then lazily fetches the tip effect controls, then
        // reprices and relabels the three upgrade buttons.
        if (OrderBtn != null)
        {
            IDebug.Log("限时活动:" + (!GameDataMgr.Simple.Data.SkinGet && GameDataMgr.Simple.Data.WokerLevel >= 10).ToString()+ GameDataMgr.Simple.Data.SkinGet.ToString());
            // Visible only while SkinGet is false and WokerLevel is at least 10; a worker level of
            // 9 hides it.
            OrderBtn.gameObject.SetActive(!GameDataMgr.Simple.Data.SkinGet && GameDataMgr.Simple.Data.WokerLevel >= 10);
            // While an order is placed, the label changes once the day of the month in
            // GameClock.NowTime differs from OrderDay.Day; ordered on day 5 and checked on day 6,
            // it reads the second label.
            if (GameDataMgr.Simple.Data.SkinOrder)
            {
                OrderText.text = "明日领取";
                if (GameClock.NowTime.Day != GameDataMgr.Simple.Data.OrderDay.Day)
                {
                    OrderText.text = "可领取";
                }
            }
            else
            {
                OrderText.text = "限时活动";
            }
        }
        // The tip effect controls sit on the buttons' parents and are fetched once here; Update*UI
        // calls them without a null check, so this must run before them.
        if (IncomeUpTAC == null)
        {
            IncomeUpTAC = incomeBtn.transform.parent.GetComponent<TipEffectAniControl>();
            WokerTAC = wokerBtn.transform.parent.GetComponent<TipEffectAniControl>();
            SpeedTAC = speedBtn.transform.parent.GetComponent<TipEffectAniControl>();
        }

        //收益升级判断
        int needValuePlus = Singlton<GetDataMgr>.Instance.IncomeUpgrade();//获取所需要的价格的临时数值
        UpdateIncomeUI(GameDataMgr.Simple.Data.Coin, needValuePlus);
        // The cost is written into the first Text found under the button.
        incomeBtn.transform.GetComponentInChildren<Text>().SetText(needValuePlus);
        incomeLv.text = "Lv." + GameDataMgr.Simple.Data.IncomeLevel;

        //工人升级判断
        needValuePlus = Singlton<GetDataMgr>.Instance.WokerUpgrade();//获取所需要的价格的临时数值
        UpdateWorkerUI(GameDataMgr.Simple.Data.Coin, needValuePlus);
        wokerBtn.transform.GetComponentInChildren<Text>().SetText(needValuePlus);
        wokerLv.text = "Lv." + GameDataMgr.Simple.Data.WokerLevel;

        //速度升级判断
        needValuePlus = Singlton<GetDataMgr>.Instance.SpeedUpgrade(); //获取所需要的价格的临时数值
        UpdateSpeedUI(GameDataMgr.Simple.Data.Coin, needValuePlus);
        speedBtn.transform.GetComponentInChildren<Text>().SetText(needValuePlus);
        speedLv.text = "Lv." + GameDataMgr.Simple.Data.SpeedLevel;
        //设置红点状态
        buildBtn.transform.Find("TipIcon").gameObject.SetActive(GameDataMgr.Complex.Data.mDic_BuildingInfo[1].IsCompleted);
    }

    /// <summary>
    /// Affordable when the balance is at least the cost: with 150 coins against a cost of 200 the
    /// button gets BtnSprits[0] and the tip effect turns off; with 200 it gets the default sprite
    /// back and the effect turns on.
    /// </summary>
    void UpdateIncomeUI(float nowValue, int targetvalue)
    {
        bool isAchieve = nowValue >= targetvalue;
        // Worker and speed do the same with BtnSprits[1] and BtnSprits[2].
        incomeBtn.transform.GetImage().sprite = isAchieve ? IncomeDefalutSprite : BtnSprits[0];
        IncomeUpTAC.IsShow(isAchieve);
    }

    void UpdateWorkerUI(float nowValue, int targetvalue)
    {
        bool isAchieve = nowValue >= targetvalue;
        wokerBtn.transform.GetImage().sprite = isAchieve ? WorkerDefalutSprite : BtnSprits[1];
        WokerTAC.IsShow(isAchieve);
    }

    void UpdateSpeedUI(float nowValue, int targetvalue)
    {
        bool isAchieve = nowValue >= targetvalue;
        speedBtn.transform.GetImage().sprite = isAchieve ? SpeedDefalutSprite : BtnSprits[2];
        SpeedTAC.IsShow(isAchieve);
    }

    /// <summary>
    /// Null until the first RefreshUI.
    /// </summary>
    private TipEffectAniControl IncomeUpTAC;
    private TipEffectAniControl WokerTAC;
    private TipEffectAniControl SpeedTAC;

    /// <summary>
    /// Captured in MAwake from the buttons' starting sprites and restored when an upgrade becomes
    /// affordable.
    /// </summary>
    private Sprite IncomeDefalutSprite;
    private Sprite WorkerDefalutSprite;
    private Sprite SpeedDefalutSprite;
    void InintDefalutSprite()
    {
        IncomeDefalutSprite = incomeBtn.transform.GetImage().sprite;
        WorkerDefalutSprite = wokerBtn.transform.GetImage().sprite;
        SpeedDefalutSprite = speedBtn.transform.GetImage().sprite;
    }

    /// <summary>
    /// 临时工 <see cref="TemporaryClick"/>
    /// </summary>
    void TemporaryClick()
    {
        // Registers the temporary-worker listener. An accepted click records an event, disables
        // the button for 60 s and sets TemporaryWorker to Working; clicks during the cooldown
        // return at once.
        bool mClickSuccess = false;
        int mClickTimeDis = 60;
        TemproraryBtn.ButtonAddListener(() =>
        {
            if (mClickSuccess)
            {
                return;
            }
            UmengDisMgr.Instance.CountOnNumber("part_timer_worker", GameDataMgr.Simple.MakingLevel.ToString());
            // The flag is set before the timer starts, so a second tap in the same frame is
            // refused even before interactable takes effect.
            mClickSuccess = true;
            TemproraryBtn.interactable = false;
            // After mClickTimeDis seconds both the button and the flag are reset together.
            Observable.Timer(TimeSpan.FromSeconds(mClickTimeDis)).Subscribe(_ => {
                TemproraryBtn.interactable = true;
                mClickSuccess = false;
            });
            Singlton<WorkerCreatControl>.Instance.TemporaryWorker.Value = WorkerCreatControl.WorkerState.Working;
        });

    }

    #region 视频文本

    /// <summary>
    /// 视频获取超人
    /// </summary>
    void VideoBuffSetting()
    {
        // All three video buff buttons share this parent; its starting sizeDelta is kept as the
        // size to grow back to for each new offer.
        Transform videobuffParent = VideoSpeedUp.transform.parent;
        mVideoBffParentRec = videobuffParent.GetComponent<RectTransform>();
        Vector2 mdefaultSize = mVideoBffParentRec.sizeDelta;
        Vector2 buffShowScale = new Vector2(1f, 1f);
        Singlton<MainGame>.Instance.RandomVideoBuffSender.Subscribe(value =>
        {
            // Resets the icons' scale on every sender value, since killing a pulse sequence can
            // leave an icon enlarged.
            VideoSpeedUp.transform.localScale = Vector3.one;
            VideoSupmerMan.transform.localScale = Vector3.one;
            VideoGoldBrick.transform.localScale = Vector3.one;
            switch (value)
            {
                // None hides every buff element, clears the claimed flags, drops mShowObj so the
                // pulse subscription ignores changes, and collapses the parent to zero scale and
                // size.
                case VideoBuffType.None:
                    VideoSpeedUp.transform.HideCanvasGroup();
                    VideoSupmerMan.transform.HideCanvasGroup();
                    VideoGoldBrick.transform.HideCanvasGroup();
                    VideoBuff_Public.HideCanvasGroup();
                    // The claimed flags are reset only here, so a claim stays recorded until the
                    // sender returns to None.
                    mIsClickVideoSuperman = false;
                    mIsClickVideoSpeedUp = false;
                    mIsClickVideoGoldBrick = false;
                    mShowObj = null;
                    mBUFFShowSliderValue.Value = false;
                    videobuffParent.localScale = Vector3.zero;
                    mVideoBffParentRec.sizeDelta = Vector2.zero;
                    break;
                case VideoBuffType.SupremanIcon:
                    //开启显示
                    VideoSpeedUp.transform.HideCanvasGroup();
                    VideoGoldBrick.transform.HideCanvasGroup();
                    VideoSupmerMan.transform.ShowCanvasGroup();
                    UmengDisMgr.Instance.CountOnNumber("super_appear", GameDataMgr.Simple.MakingLevel.ToString());
                    mShowObj = VideoSupmerMan.transform;
                    // The parent grows over mScaleTransfromsTime (0.25 s); only then does the
                    // pulse flag turn on, so the pulse starts from a fully shown icon.
                    videobuffParent.DOScale(buffShowScale, mScaleTransfromsTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        mBUFFShowSliderValue.Value = true;
                    });
                    mVideoBffParentRec.DOSizeDelta(mdefaultSize, mScaleTransfromsTime).SetEase(Ease.Linear);
                    //开启条图
                    var mImage = VideoSupmerMan.transform.Find("Slider").GetComponent<Image>();
                    mImage.fillAmount = 1f;
                    // The slider drains from 1 to 0 over mIconStandTime (10 s). If the offer was
                    // not claimed by then, the pulse stops, the parent collapses over 0.25 s and
                    // the sender is set back to None.
                    mImage.DOFillAmount(0, mIconStandTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        // Once claimed, ActiveBuffCountDown controls the parent, so the offer
                        // timeout must not collapse it.
                        if (mIsClickVideoSuperman)
                        {
                            return;
                        }
                        mBUFFShowSliderValue.Value = false;
                        mVideoBffParentRec.DOSizeDelta(Vector2.zero, mScaleTransfromsTime).SetEase(Ease.Linear);
                        videobuffParent.DOScale(Vector3.zero, mScaleTransfromsTime).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            Singlton<MainGame>.Instance.RandomVideoBuffSender.Value = VideoBuffType.None;
                        });
                    });
                    break;
                case VideoBuffType.VideoSpeedUp:
                    // The "Image (3)" child is hidden while the free speed-up is still available
                    // (IsGiveFreeSpeedUp false) and shown once it has been given.
                    if (!GameDataMgr.Simple.Data.IsGiveFreeSpeedUp)
                    {
                        VideoSpeedUp.transform.Find("Image (3)").HideCanvasGroup();
                    }
                    else
                    {
                        VideoSpeedUp.transform.Find("Image (3)").ShowCanvasGroup();
                    }

                    UmengDisMgr.Instance.CountOnNumber("quick_appear", GameDataMgr.Simple.MakingLevel.ToString());
                    VideoSpeedUp.transform.ShowCanvasGroup();
                    VideoSupmerMan.transform.HideCanvasGroup();
                    VideoGoldBrick.transform.HideCanvasGroup();
                    // Same offer flow as the superman case, with its own claimed flag and a 10 s
                    // drain.
                    mShowObj = VideoSpeedUp.transform;
                    videobuffParent.DOScale(buffShowScale, mScaleTransfromsTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        mBUFFShowSliderValue.Value = true;
                    });
                    mVideoBffParentRec.DOSizeDelta(mdefaultSize, mScaleTransfromsTime).SetEase(Ease.Linear);
                    var mImage1 = VideoSpeedUp.transform.Find("Slider").GetComponent<Image>();
                    mImage1.fillAmount = 1f;
                    mImage1.DOFillAmount(0, mIconStandTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        if (mIsClickVideoSpeedUp)
                        {
                            return;
                        }
                        mBUFFShowSliderValue.Value = false;
                        mVideoBffParentRec.DOSizeDelta(Vector2.zero, mScaleTransfromsTime).SetEase(Ease.Linear);
                        videobuffParent.DOScale(Vector3.zero, mScaleTransfromsTime).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            Singlton<MainGame>.Instance.RandomVideoBuffSender.Value = VideoBuffType.None;
                        });
                    });
                    break;
                // Gold brick follows the same flow, starting the size tween before the scale
                // tween.
                case VideoBuffType.GoldBrick:
                    UmengDisMgr.Instance.CountOnNumber("gold_appear", GameDataMgr.Simple.MakingLevel.ToString());
                    VideoGoldBrick.transform.ShowCanvasGroup();
                    VideoSpeedUp.transform.HideCanvasGroup();
                    VideoSupmerMan.transform.HideCanvasGroup();
                    mShowObj = VideoGoldBrick.transform;
                    mVideoBffParentRec.DOSizeDelta(mdefaultSize, mScaleTransfromsTime).SetEase(Ease.Linear);
                    videobuffParent.DOScale(buffShowScale, mScaleTransfromsTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        mBUFFShowSliderValue.Value = true;
                    });
                    // Looked up by name, so the child must be called "Slider", as it must for the
                    // other two icons.
                    VideoGoldBrick.transform.Find("Slider").GetComponent<Image>().fillAmount = 1f;
                    VideoGoldBrick.transform.Find("Slider").GetComponent<Image>().DOFillAmount(0, mIconStandTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        if (mIsClickVideoGoldBrick)
                        {
                            return;
                        }
                        mBUFFShowSliderValue.Value = false;
                        mVideoBffParentRec.DOSizeDelta(Vector2.zero, mScaleTransfromsTime).SetEase(Ease.Linear);
                        videobuffParent.DOScale(Vector3.zero, mScaleTransfromsTime).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            Singlton<MainGame>.Instance.RandomVideoBuffSender.Value = VideoBuffType.None;
                        });
                    });
                    break;
                default:
                    break;
            }
        }).AddTo(this);

        //按钮监听
        //1.观看视频加速 2.并且不会消失
        VideoSupmerMan.ButtonAddListener(() =>
        {
            // The superman buff is granted only inside the ShowRwAd callback for "cr_video".
            GameAdControl.Instance.ShowRwAd("cr_video", new AndroidControl.Callback(() =>
            {
                UmengDisMgr.Instance.CountOnNumber("super_get", GameDataMgr.Simple.MakingLevel.ToString());
                BuffClick_Superman();
            }));
        });

        VideoSpeedUp.ButtonAddListener(() =>
        {
            // The first speed-up claim is free: the flag is saved and the buff applied without an
            // ad. Later claims go through ShowRwAd with "js_video".
            if (!GameDataMgr.Simple.Data.IsGiveFreeSpeedUp)
            {
                GameDataMgr.Simple.Data.IsGiveFreeSpeedUp = true;
                GameDataMgr.Simple.SaveData();
                UmengDisMgr.Instance.CountOnNumber("quick_get", GameDataMgr.Simple.MakingLevel.ToString());
                BuffClick_SpeedUp();
                return;
            }
            // The ad path grants the same buff and records the same event as the free path.
            GameAdControl.Instance.ShowRwAd("js_video", new AndroidControl.Callback(() =>
          {
              UmengDisMgr.Instance.CountOnNumber("quick_get", GameDataMgr.Simple.MakingLevel.ToString());
              BuffClick_SpeedUp();
          }));
        });

        VideoGoldBrick.ButtonAddListener(() =>
        {
            GameAdControl.Instance.ShowRwAd("jz_video", new AndroidControl.Callback(() =>
          {
              UmengDisMgr.Instance.CountOnNumber("gold_get", GameDataMgr.Simple.MakingLevel.ToString());

              // Unlike the other two buffs, the gold brick claim is handled inline: a 30 s
              // GoldBrickBuff, the claimed flag, hiding the icon and starting the countdown.
              var mgoldBuffTime = 30f;
              Singlton<MainGame>.Instance.GoldBrickBuff(mgoldBuffTime);
              mIsClickVideoGoldBrick = true;
              mBUFFShowSliderValue.Value = false;
              VideoGoldBrick.transform.HideCanvasGroup();
              // The completion action collapses the parent; it runs when the countdown ends or
              // when KillBuffCount cuts it short.
              ActiveBuffCountDown(mgoldBuffTime, VideoBuffType.GoldBrick,
                  new Action(() =>
                  {
                      mVideoBffParentRec.DOSizeDelta(Vector2.zero, mScaleTransfromsTime).SetEase(Ease.Linear);
                      videobuffParent.DOScale(Vector3.zero, mScaleTransfromsTime).SetEase(Ease.Linear);
                  }));

              // 30 s matches mgoldBuffTime, so the sender returns to None when the gold brick buff
              // ends, unless another buff was offered meanwhile.
              Observable.Timer(TimeSpan.FromSeconds(mgoldBuffTime)).Subscribe(_ =>
              {
                  // Reset only if the sender still shows GoldBrick, so a newer offer is not
                  // cleared.
                  if (Singlton<MainGame>.Instance.RandomVideoBuffSender.Value == VideoBuffType.GoldBrick)
                  {
                      Singlton<MainGame>.Instance.RandomVideoBuffSender.Value = VideoBuffType.None;
                  }
              });

          }), new AndroidControl.Callback(() => { }));
        });

        //动画
        Sequence mseq = null;
        // Turns the pulse on when an offer has finished growing and off when it is claimed or
        // times out.
        mBUFFShowSliderValue.Subscribe(value =>
        {
            if (mShowObj == null)
            {
                return;
            }
            if (value)
            {
                // Only the latest sequence is kept, and each true value starts a new one on the
                // current mShowObj.
                mseq = mShowObj.TransChangeScale_R(mShowObj.localScale * 1.05f, 0.75f);
            }
            else
            {
                // Kill leaves the icon at whatever scale the pulse reached; the next sender value
                // resets it to one.
                if (mseq != null)
                {
                    mseq.Kill();
                }
            }
        }).AddTo(this);

        // Both helpers run once, when buff handling is set up in Start.
        RotationBgIcon();
        ListenGameCompletStopBuff();
    }

    private Transform mShowObj;
    private bool mIsClickVideoSuperman = false;
    private bool mIsClickVideoSpeedUp = false;
    private bool mIsClickVideoGoldBrick = false;
    private RectTransform mVideoBffParentRec;

    /// <summary>
    /// Grants a 60 s speed buff. The claimed flag stops the offer timeout from collapsing the
    /// parent, and the countdown's completion action collapses it instead.
    /// </summary>
    void BuffClick_SpeedUp()
    {
        Transform videobuffParent = VideoSpeedUp.transform.parent;
        var mSpeedBuffTime = 60f;
        Singlton<MainGame>.Instance.VideoSpeedUp(mSpeedBuffTime);
        mIsClickVideoSpeedUp = true;
        mBUFFShowSliderValue.Value = false;
        VideoSpeedUp.transform.HideCanvasGroup();
        ActiveBuffCountDown(mSpeedBuffTime, VideoBuffType.VideoSpeedUp,
              new Action(() =>
              {
                  mVideoBffParentRec.DOSizeDelta(Vector2.zero, mScaleTransfromsTime).SetEase(Ease.Linear);
                  videobuffParent.DOScale(Vector3.zero, mScaleTransfromsTime).SetEase(Ease.Linear);
              }));
        // After 60 s the sender returns to None only if it still shows VideoSpeedUp; the
        // subscription is tracked so CleanAllRunDisposable can cancel it.
        var mDis = Observable.Timer(TimeSpan.FromSeconds(mSpeedBuffTime)).Subscribe(_ =>
        {
            if (Singlton<MainGame>.Instance.RandomVideoBuffSender.Value == VideoBuffType.VideoSpeedUp)
            {
                Singlton<MainGame>.Instance.RandomVideoBuffSender.Value = VideoBuffType.None;
            }
        });
        AddDisposable(mDis);
    }

    /// <summary>
    /// Same pattern as BuffClick_SpeedUp with a 20 s superman buff and the superman countdown icon.
    /// </summary>
    void BuffClick_Superman()
    {
        Transform videobuffParent = VideoSpeedUp.transform.parent;
        var mSupidermanBuffTime = 20f;
        // Passes 1 and the 20 s duration to VideoShowSuperMan.
        Singlton<MainGame>.Instance.VideoShowSuperMan(1, mSupidermanBuffTime);
        mIsClickVideoSuperman = true;
        mBUFFShowSliderValue.Value = false;
        VideoSupmerMan.transform.HideCanvasGroup();
        ActiveBuffCountDown(mSupidermanBuffTime, VideoBuffType.SupremanIcon,
            new Action(() =>
            {
                mVideoBffParentRec.DOSizeDelta(Vector2.zero, mScaleTransfromsTime).SetEase(Ease.Linear);
                videobuffParent.DOScale(Vector3.zero, mScaleTransfromsTime).SetEase(Ease.Linear);
            }));
        var mDis = Observable.Timer(TimeSpan.FromSeconds(mSupidermanBuffTime)).Subscribe(_ =>
        {
            if (Singlton<MainGame>.Instance.RandomVideoBuffSender.Value == VideoBuffType.SupremanIcon)
            {
                Singlton<MainGame>.Instance.RandomVideoBuffSender.Value = VideoBuffType.None;
            }
        });
        AddDisposable(mDis);
    }

    void RotationBgIcon()
    {
        Vector3 targetRotation = new Vector3(0, 0, -360);
        float duration = 7.5f;
        string selectGameObjectKey = "bg";
        // Each icon's "bg" child spins one full turn every 7.5 s, looping forever at constant
        // speed.
        VideoSupmerMan.transform.Find(selectGameObjectKey).DORotate(targetRotation, duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        VideoSpeedUp.transform.Find(selectGameObjectKey).DORotate(targetRotation, duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        VideoGoldBrick.transform.Find(selectGameObjectKey).DORotate(targetRotation, duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

        // The public countdown icons start hidden; ActiveBuffCountDown shows the one that matches
        // the buff.
        VideBuffPublick_SpeedUp.HideCanvasGroup();
        VideBuffPublick_Superman.HideCanvasGroup();
    }

    void ListenGameCompletStopBuff()
    {
        // When a build completes, any running buff countdown is ended early through KillBuffCount.
        Singlton<MainGame>.Instance.IsCompleteBuild.Subscribe(value =>
        {
            if (value)
            {
                KillBuffCount();
            }
        });
    }

    /// <summary>
    /// A subscription already in the list, checked by reference, is not added again.
    /// </summary>
    private void AddDisposable(System.IDisposable mDis)
    {
        if (!mlist_Disposable.Contains(mDis))
        {
            mlist_Disposable.Add(mDis);
        }
    }

    /// <summary>
    /// 清除所有正在运行的信息
    /// </summary>
    public void CleanAllRunDisposable()
    {
        // Disposes every non-null entry; the entries stay in the list afterwards.
        for (int i = 0; i < mlist_Disposable.Count; i++)
        {
            if (mlist_Disposable[i] != null)
            {
                mlist_Disposable[i].Dispose();
            }
        }
    }

    /// <summary>
    /// Initial capacity of 10; the list grows as needed.
    /// </summary>
    List<IDisposable> mlist_Disposable = new List<IDisposable>(10);

    /// <summary>
    /// 到点结束，强制清零Buff计时器
    /// </summary>
    public void KillBuffCount()
    {
        // Kill(false) skips OnComplete, so the stored completion action is called here to collapse
        // the parent anyway; with no running countdown the call does nothing.
        if (mCountDownTween != null)
        {
            mCountDownTween.Kill(false);
            mCountDownTween = null;
            // mEampCompleteActive keeps the action of the last countdown started.
            if (mEampCompleteActive != null)
            {
                mEampCompleteActive();
            }
        }
    }
    #endregion
    /// <summary>
    /// 等级进度条
    /// </summary>
    void GameLevelControl()
    {
        // Claiming a level is allowed only while IsShowGameLvCliclBtn is true, which the fill
        // tween below sets when it completes. A claim opens LevelUpPanel, raises the game level
        // and advances the guide at step 6.
        LvInfo.Find("ClickBtn").GetComponent<Button>().ButtonAddListener(() =>
        {
            if (!Singlton<MainGame>.Instance.IsShowGameLvCliclBtn.Value)
            {
                return;
            }
            UIPanelManager.Instance.PushPanel(PanelType.LevelUpPanel,false);
            Singlton<MainGame>.Instance.GameLvUp();
            UmengDisMgr.Instance.CountOnPeoples("exp_get", GameDataMgr.Simple.Data.GameLevel.ToString());

            if (GameDataMgr.Simple.Data.GuideNowStep == 6)
                Singlton<GuideMgr>.Instance.AddStep();

        });
        Image slidervalue = LvInfo.Find("Slider").GetComponent<Image>();
        Transform tipIcon = LvInfo.Find("TipIcon");
        Text lvText = LvInfo.Find("Text").GetComponent<Text>();
        Transform flashImg = LvInfo.Find("DoAnim");
        lvText.text = string.Format("等级{0}", GameDataMgr.Simple.Data.GameLevel);
        // Each 1 s cycle splits into a 0.75 s bounce up and a 0.25 s return, so a pulse fits
        // inside one interval.
        float onceTime = 1f;
        float time1 = onceTime * .75f;
        float time2 = onceTime * .25f;
        // Holds the flashing interval so the not-ready branch can stop it.
        IDisposable mObser = null;
        Vector3 defaultScale = LvInfo.localScale;
        Vector3 targetScale = defaultScale * 1.1f;
        flashImg.HideCanvasGroup();

        // Switches between flashing while a level can be claimed and running the fill toward the
        // next claim.
        Singlton<MainGame>.Instance.IsShowGameLvCliclBtn.Subscribe((value) =>
        {
            if (value)
            {
                UmengDisMgr.Instance.CountOnPeoples("exp_lv", GameDataMgr.Simple.Data.GameLevel.ToString());
                UmengDisMgr.Instance.CountOnPeoples("exp_break", GameDataMgr.Simple.Data.GameLevel.ToString());
                // Every second while ready: show the flash, advance the guide if it is at step 5,
                // show the tip, pulse LvInfo, and sweep the flash to x 50 over 0.5 s before
                // resetting it to (-50, 2.3) and hiding it.
                mObser = Observable.Interval(
                    TimeSpan.FromSeconds(onceTime)).Subscribe((long _) =>
                    {
                        flashImg.ShowCanvasGroup();
                        //这个是引导用的
                        if (GameDataMgr.Simple.Data.GuideNowStep == 5)
                            Singlton<GuideMgr>.Instance.AddStep();
                        tipIcon.ShowCanvasGroup();
                        LvInfo.DOScale(targetScale, time1).SetEase(Ease.OutBounce).OnComplete(() =>
                        {
                            LvInfo.DOScale(defaultScale, time2).SetEase(Ease.Linear);
                        });
                        // The flash is snapped back after each sweep so the next cycle starts from
                        // the same place.
                        flashImg.GetComponent<RectTransform>().DOAnchorPosX(50, .5f).OnComplete(() =>
                        {
                            flashImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, 2.3f);
                            flashImg.HideCanvasGroup();
                        });
                    }).AddTo(this);
            }
            else
            {
                // Not ready: refresh the level text, hide the tip and flash, and stop the flashing
                // interval.
                tipIcon.HideCanvasGroup();
                flashImg.HideCanvasGroup();
                lvText.text = string.Format("等级{0}", GameDataMgr.Simple.Data.GameLevel);
                if (mObser != null)
                {
                    mObser.Dispose();
                }
                // The fill restarts from 0 and reaches 1 in 5 s at game level 1, or in
                // GamelvUpTime otherwise; its completion sets the flag true, which re-enters the
                // ready branch.
                slidervalue.fillAmount = 0;
                //1.动画//
                slidervalue.DOFillAmount(1, GameDataMgr.Simple.Data.GameLevel == 1 ? 5 : Singlton<MainGame>.Instance.GamelvUpTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Singlton<MainGame>.Instance.IsShowGameLvCliclBtn.Value = true;
                });
            }
        }).AddTo(this);

    }
    public void InitLvInfo()
    {
        // Shows the current MakingLevel; called on every enter and resume.
        LevelInfoText.text = string.Format("第{0}关", GameDataMgr.Simple.MakingLevel);
    }

    #endregion

    #region 视频增益UI配置
    public Text LevelInfoText;
    public Transform VideoBuff_Public;
    public Image VideBuffPublic_bg;
    public Transform VideBuffPublick_SpeedUp;
    public Transform VideBuffPublick_Superman;

    /// <summary>
    /// True once an offer has finished growing; drives the pulse subscription in VideoBuffSetting.
    /// </summary>
    private UniRx.ReactiveProperty<bool> mBUFFShowSliderValue = new UniRx.ReactiveProperty<bool>(false);
    /// <summary>
    /// Length of every grow and collapse tween on the buff parent.
    /// </summary>
    private float mScaleTransfromsTime = 0.25f;
    /// <summary>
    /// How long an unclaimed offer stays up while its slider drains.
    /// </summary>
    private float mIconStandTime = 10f;
    /// <summary>
    /// Null when no countdown is running; cleared on completion and by KillBuffCount.
    /// </summary>
    private Tween mCountDownTween;
    /// <summary>
    /// The parent's size during a countdown; the z value is dropped when assigned to sizeDelta.
    /// </summary>
    private Vector3 mEampWH = new Vector3(100, 130);

    /// <summary>
    /// Set by ActiveBuffCountDown and called by the countdown's OnComplete or by KillBuffCount.
    /// </summary>
    public Action mEampCompleteActive { get; private set; }

    /// <summary>
    /// 激活BUFF倒计时
    /// </summary>
    /// <param name="time">倒计时</param>
    /// <param name="type">BUFF类型</param>
    /// <param name="mCompleteActive">结束的时候调用</param>
    public void ActiveBuffCountDown(float time, VideoBuffType type, Action mCompleteActive)
    {
        // The parent is set to the countdown size and full scale at once, without a tween, because
        // the claim may arrive while the offer is still shown at its default size.
        mVideoBffParentRec.sizeDelta = mEampWH;
        mVideoBffParentRec.transform.localScale = Vector3.one;
        VideoBuff_Public.ShowCanvasGroup();

        VideBuffPublic_bg.fillAmount = 1f;
        // Both countdown icons are hidden first, then the one matching the type is shown;
        // GoldBrick and None show neither.
        VideBuffPublick_SpeedUp.HideCanvasGroup();
        VideBuffPublick_Superman.HideCanvasGroup();
        // Stored so KillBuffCount can run it if the countdown is cut short.
        mEampCompleteActive = mCompleteActive;
        switch (type)
        {
            case VideoBuffType.SupremanIcon:
                VideBuffPublick_Superman.ShowCanvasGroup();
                break;
            case VideoBuffType.VideoSpeedUp:
                VideBuffPublick_SpeedUp.ShowCanvasGroup();
                break;
            case VideoBuffType.None:
                break;
            case VideoBuffType.GoldBrick:
                break;
        }

        // Drains linearly from full to empty over the buff time, e.g. 60 s for speed-up, 20 s for
        // superman, 30 s for gold brick. A countdown still running is replaced.
        mCountDownTween?.Kill(false);
        // The completion clears the tween field before calling the action, so a KillBuffCount
        // afterwards does not run the action twice.
        mCountDownTween = VideBuffPublic_bg.DOFillAmount(0, time).SetEase(Ease.Linear).OnComplete(() =>
        {
            mCountDownTween = null;
            if (mEampCompleteActive != null)
            {
                mEampCompleteActive();
            }
        });
    }
    #endregion

    #region 建造工具红点检测
    private BuildToolRedCollector mCollect;

    private void CheckBuildToolRedCollect()
    {
        // Created on first use with the "BuildTools_Collect" key and reused afterwards.
        if (mCollect == null)
        {
            mCollect = new BuildToolRedCollector("BuildTools_Collect", null, null);
        }

        // Checked on each enter and resume, not continuously.
        if (mCollect.GetRemainReds > 0)
        {
            BuildToolRedTip.ShowCanvasGroup();
        }
        else
        {
            BuildToolRedTip.HideCanvasGroup();
        }
    }
    #endregion

    #region 签到
    [Header("打卡提现属性")]
    public WithdrawSignAttribute mWithdrawSignAttribute;

    /// <summary>
    /// Inspector settings for the daily withdraw sign-in entry and its looping hint animation.
    /// </summary>
    [Serializable]
    public class WithdrawSignAttribute
    {
        public Transform mTrans;
        public Button WithdrawSignEnterBtn;
        public RectTransform AnimationRect;
        /// <summary>
        /// Animation_WithdrawBtn reads index 0 as the start position and the y of index 1 as the
        /// slide target, so at least two entries are needed.
        /// </summary>
        public Vector3[] AniPoss;
        public Transform Tip;
        public Text TipInfo;
        /// <summary>
        /// Slide length and loop interval; with the defaults a 0.2 s fade plus a 0.2 s slide
        /// repeats every 1 s.
        /// </summary>
        public float AniMoveTime = 0.2f;
        public float LoopTimeDis = 1f;
    }

    void WithdrawSignBtnSetting()
    {
        // The entry opens WithdrawSignPanel; the hint animation plays once right away and then on
        // every LoopTimeDis tick.
        mWithdrawSignAttribute.WithdrawSignEnterBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PushPanel(PanelType.WithdrawSignPanel,false);
        });
        Animation_WithdrawBtn();
        Observable.Interval(TimeSpan.FromSeconds(mWithdrawSignAttribute.LoopTimeDis)).Subscribe(_ =>
        {
            Animation_WithdrawBtn();
        }).AddTo(this);
    }

    /// <summary>
    /// Shows today's sign-in progress as "now/target", or hides the tip when today's task is done.
    /// </summary>
    void RefremUI_WithdrawSign()
    {
        var mInfo = WithdrawSignDataMgr.Instance.GetTaskInfo(WithdrawSignDataMgr.Instance.NowDaysIndex);
        // Progress equal to the target counts as done for today, and the tip is hidden.
        if (mInfo.nowValue == mInfo.targetValue)
        {//如果当日已完成
            mWithdrawSignAttribute.Tip.HideCanvasGroup();
            IDebug.LogWarning("当日已打卡,缺少对应的UI资源");
            return;
        }
        mWithdrawSignAttribute.Tip.ShowCanvasGroup();

        //要通过信息补全当前任务的数值
        if (mInfo.nowValue == 0)
        {//获取特定缓存数值，如果=0
            // Level-based tasks that still show zero take the current level and write it back; a
            // WorkerLv task with target 20 at worker level 7 then shows "7/20". The other task
            // types keep zero.
            switch (mInfo.mType)
            {
                case WithdrawSignDataMgr.Type.LuckTabble:
                    break;
                case WithdrawSignDataMgr.Type.AirbubbleRed:
                    break;
                case WithdrawSignDataMgr.Type.Days:
                    break;
                case WithdrawSignDataMgr.Type.WorkerLv:
                    mInfo.nowValue = GameDataMgr.Simple.Data.WokerLevel;
                    WithdrawSignDataMgr.Instance.SetTypeData(WithdrawSignDataMgr.Type.WorkerLv, GameDataMgr.Simple.Data.WokerLevel);
                    break;
                case WithdrawSignDataMgr.Type.EarnLv:
                    mInfo.nowValue = GameDataMgr.Simple.Data.IncomeLevel;
                    WithdrawSignDataMgr.Instance.SetTypeData(WithdrawSignDataMgr.Type.EarnLv, GameDataMgr.Simple.Data.IncomeLevel);
                    break;
                case WithdrawSignDataMgr.Type.SpeedLv:
                    mInfo.nowValue = GameDataMgr.Simple.Data.SpeedLevel;
                    WithdrawSignDataMgr.Instance.SetTypeData(WithdrawSignDataMgr.Type.SpeedLv, GameDataMgr.Simple.Data.SpeedLevel);
                    break;
                default:
                    break;
            }
        }

        // Built from the possibly updated local progress.
        mWithdrawSignAttribute.TipInfo.text = mInfo.nowValue + "/" + mInfo.targetValue;
    }

    /// <summary>
    /// Fades the hint out, snaps it to AniPoss[0], restores full alpha and slides it up to
    /// AniPoss[1].y over AniMoveTime.
    /// </summary>
    void Animation_WithdrawBtn()
    {
        // The CanvasGroup is added on first use, set non-interactable and not blocking raycasts,
        // so the animated hint does not take taps meant for the entry button.
        var mCanvas = mWithdrawSignAttribute.AnimationRect.transform.GetComponent<CanvasGroup>();
        if (mCanvas == null)
        {
            mCanvas = mWithdrawSignAttribute.AnimationRect.gameObject.AddComponent<CanvasGroup>();
            mCanvas.interactable = false;
            mCanvas.blocksRaycasts = false;
            mCanvas.alpha = 1f;
        }
        mCanvas.DOFade(0, .2f).OnComplete(() =>
        {
            // Position and alpha are reset only after the fade ends, so the jump back happens
            // while the hint is invisible.
            mWithdrawSignAttribute.AnimationRect.anchoredPosition = mWithdrawSignAttribute.AniPoss[0];
            mCanvas.alpha = 1;
            mWithdrawSignAttribute.AnimationRect.DOAnchorPosY(mWithdrawSignAttribute.AniPoss[1].y, mWithdrawSignAttribute.AniMoveTime);
        });
    }

    #endregion

    #region 存钱罐
    [Header("存钱罐")]
    public Button CunqianguanBtn;
    public Text CunqianCoin;
    public GameObject CunqianguanEffect;
    /// <summary>
    /// Runs in MAwake: the button opens CunqianguanPanel, and each VideosUpdate emission refreshes
    /// the displayed amount.
    /// </summary>
    void CunqianInit()
    {
        CunqianguanBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PushPanel(PanelType.CunqianguanPanel, false);
        });
        // The amount is re-read from CunqianguanMgr whenever VideosUpdate emits.
        Singlton<MainGame>.Instance.VideosUpdate.Subscribe(value =>
        {
            CunqianRefreshUI();
        });
    }

    void CunqianRefreshUI()
    {
        CunqianCoin.text = CunqianguanMgr.Instance.GetCoin.ToString();
    }
    #endregion

    [Header("进度Icon")]
    public Transform SchduleIcon;

    #region 入口方法
    /// <summary>
    /// 执行界面加载 
    /// </summary>
    public override void OnEnter()
    {
        // Shows and refreshes the panel, slides the groups in, re-enables camera control, and sets
        // up entries according to guide progress.
        ShowPanel();//加载界面
        RefreshUI();
        float mTime;

        EnterAni(out mTime);
        Singlton<MainGame>.Instance.IsCanControlCamera = true;
        ClickDownBtnRed.Instance.IsShowSchdule.Value = true;
        // Past guide step 12 the withdraw, Cunqianguan and progress entries are shown and the
        // build scene runs in the background; earlier they are hidden and the effect is off.
        if (GameDataMgr.Simple.Data.GuideNowStep > 12)
        {
            Singlton<MainGame>.Instance.BuildScenseIsRunBackgound.Value = true;
            mWithdrawSignAttribute.mTrans.ShowCanvasGroup();
            CunqianguanBtn.transform.ShowCanvasGroup();
            SchduleIcon.ShowCanvasGroup();
            CunqianguanEffect.SetActive(true);
        }
        else
        {
            mWithdrawSignAttribute.mTrans.HideCanvasGroup();
            CunqianguanBtn.transform.HideCanvasGroup();
            SchduleIcon.HideCanvasGroup();
            CunqianguanEffect.SetActive(false);
        }
        Singlton<AirBubbleControl>.Instance.ShowAirBubble(1, this.transform);

        // The red-dot and share checks run on each enter, since progress may have changed while
        // other panels were on top.
        CheckBuildToolRedCollect();
        CheckGameShareData();
        if (mGameShareEnterBtn == null)
        {
            mGameShareEnterBtn = GameShareEnterBtn.gameObject;
        }
        // The share entry's visibility follows the current GameLevel; activeSelf is checked so
        // SetActive is called only on a real change.
        if (Singlton<GameShareRedDataMgr>.Instance.IsActiveGameShareEnterBtn(Singlton<MainGame>.Instance.GameLevel.Value))
        {
            if (!mGameShareEnterBtn.activeSelf)
            {
                mGameShareEnterBtn.SetActive(true);
            }
        }
        else
        {
            if (mGameShareEnterBtn.activeSelf)
            {
                mGameShareEnterBtn.SetActive(false);
            }
        }

        // The share tip follows the manager's flag, read after CheckGameShareData has updated the
        // states.
        if (Singlton<GameShareRedDataMgr>.Instance.IsShowTip)
        {
            GameShareTip.ShowCanvasGroup();
        }
        else
        {
            GameShareTip.HideCanvasGroup();
        }
        // Refreshes the sign-in progress, the Cunqianguan amount, the level label and the daily
        // reward progress last.
        RefremUI_WithdrawSign();
        CunqianRefreshUI();
        InitLvInfo();
        mDayreward.UpdateSchdule();
    }

    private GameObject mGameShareEnterBtn;
    public DayReward mDayreward;

    /// <summary>
    /// 执行界面恢复 并且加载界面
    /// </summary>
    public override void OnSume()
    {
        // Same steps as OnEnter except for the share entry visibility, plus a delayed check that
        // may show the withdraw guide.
        ShowPanel();
        RefreshUI();
        float mTime;

        EnterAni(out mTime);
        
        Singlton<MainGame>.Instance.IsCanControlCamera = true;
        ClickDownBtnRed.Instance.IsShowSchdule.Value = true;
        if (GameDataMgr.Simple.Data.GuideNowStep > 12)
        {
            Singlton<MainGame>.Instance.BuildScenseIsRunBackgound.Value = true;
            mWithdrawSignAttribute.mTrans.ShowCanvasGroup();
            CunqianguanBtn.transform.ShowCanvasGroup();
            SchduleIcon.ShowCanvasGroup();
            CunqianguanEffect.SetActive(true);

        }
        else
        {
            mWithdrawSignAttribute.mTrans.HideCanvasGroup();
            CunqianguanBtn.transform.HideCanvasGroup();
            SchduleIcon.HideCanvasGroup();
            CunqianguanEffect.SetActive(false);

        }
        Singlton<AirBubbleControl>.Instance.ShowAirBubble(1, this.transform);

        CheckBuildToolRedCollect();
        CheckGameShareData();
        if (Singlton<GameShareRedDataMgr>.Instance.IsShowTip)
        {
            GameShareTip.ShowCanvasGroup();
        }
        else
        {
            GameShareTip.HideCanvasGroup();
        }
        // Waits the slide length (0.35 s) so the guide appears after the groups are in place.
        Observable.Timer(TimeSpan.FromSeconds(mTime)).Subscribe(_ =>
        {
            // The withdraw guide shows only if this panel is still on top and NowRedSchdule has
            // reached 1.
            if (UIPanelManager.Instance.GetPeekPanel() == this && Singlton<Withdraw_RedSchduleMgr>.Instance.NowRedSchdule.Value >= 1f)
            {
                Singlton<MainGame>.Instance.ShowWithdrawGuide();
            }
        });
        RefremUI_WithdrawSign();
        CunqianRefreshUI();
        InitLvInfo();
        mDayreward.UpdateSchdule();
    }

    /// <summary>
    /// 界面加载 文件不被删除 处于隐藏状态
    /// </summary>
    public override void OnPause()
    {
        // Hides through the CanvasGroup so the panel object stays alive while paused.
        UIExtension.HideCanvasGroup(transform);
        float mTime;
        ExitAni(out mTime);
        // Stops the build scene from running in the background while another panel is on top.
        Singlton<MainGame>.Instance.BuildScenseIsRunBackgound.Value = false;
        if (CunqianguanEffect.activeSelf)
        {
            CunqianguanEffect.SetActive(false);
        }
    }

    /// <summary>
    /// 当当前界面为顶部界面 需要获取到底部界面并且调用底部界面的OnPasueCall
    /// </summary>
    public override void OnPauseCall()
    {
        // Camera control is turned off after the base handling, and OnEnter and OnSume turn it
        // back on.
        base.OnPauseCall();
        Singlton<MainGame>.Instance.IsCanControlCamera = false;
    }

    /// <summary>
    /// 跳转界面后 当前界面直接删除 如果界面有生命周期的话可以直接对自己进行删除处理  
    /// </summary>
    public override void OnExit()
    {
        // Hides the panel and slides the groups out; the mTime value handed back is not waited on
        // here.
        HidePanel(); //先设置一个成功的界面之后继续设置 (有生命周期需要特殊处理)
        float mTime;
        ExitAni(out mTime);
    }
    #endregion
}
