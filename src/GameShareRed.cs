/*
 * A Unity panel that lists reward tiers keyed by level and lets the player claim a fixed amount
 * per reached tier or per remaining trophy. The claimed amounts add to a running total that a bar
 * animates toward MaxRmb. MAwake builds one ItemInfo row per RewardLevel entry and wires its
 * buttons to claim logic. OnEnter fades the panel in, snaps the rows off to the right, redraws
 * each tier from the shared GameShareRedData and slides the rows back one after another. A claim
 * writes the shared data, redraws the rows, and adds money only when the flight effect completes;
 * the first automatic show also runs a two-step guide.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 分红界面
/// </summary>
public class GameShareRed : BasePanel {
	[Header("关闭按钮")]
	public Button CloseBtn;
	[Header("问号按钮")]
	public Button DirBtn;
	[Header("当前金额进度条")]
	public Image HaveRmbSliderValue;
	[Header("当前拥有金额")]
	public Text HaveRmb;
	[Header("建筑信息")]
    public Transform[] mChi;
    [Tooltip("描述面板")]
    public Transform DirPane;

	[Header("奖杯领取按钮")]
	public Button TrophyBtn;
	[Header("提现按钮")]
	public Button WtidrawBtn;
    [Header("分红奖杯可领取数量")]
    public Text RewardCanGets;

    /// <summary>
    /// OnEnter clears this flag, so one setting triggers the delayed guide check only once.
    /// </summary>
    public static bool IsAutoShow;

	private GameShareRedData mShareRedData;
	/// <summary>
	/// Keyed by level number, not array index; UpdateUI looks rows up by the saved state keys, so
	/// each of those keys must be a RewardLevel entry.
	/// </summary>
	private Dictionary<int,ItemInfo> mDic_level_iteminfo;

    /// <summary>
    /// Wraps one tier row: it finds its children by fixed paths under "Item" and forwards both
    /// button clicks to one callback tagged with the button kind.
    /// </summary>
    public class ItemInfo
    {
		public Transform mTrans;
		public Image Icon;
		public Image Icon2;
		public Text Text;
		public Transform NoAricheve;
		public Transform GetBtn;
		public Transform HadGetIcon;
		public Image SliderValue;
		public Text SliderText;

		public enum ClickType
		{
			NoArrive,
			GetBtm
		}
		Action<ClickType> mClickType;
		/// <summary>
		/// The fill is zeroed here so the first redraw animates up from empty.
		/// </summary>
		public ItemInfo(Transform mBuildInfo,Action<ClickType> mclickType)
		{
			Icon = mBuildInfo.Find("Item/icon").GetImage();
			Icon2 = mBuildInfo.Find("Item/icon2").GetImage();
			NoAricheve = mBuildInfo.Find("Item/NoArriveBtn");
			GetBtn = mBuildInfo.Find("Item/GetBtn");
			HadGetIcon = mBuildInfo.Find("Item/HadGet");
			SliderValue = mBuildInfo.Find("Item/Slider/SliderValue").GetImage();
			SliderText = mBuildInfo.Find("Item/Slider/Text").GetText();
			Text = mBuildInfo.Find("Item/Text").GetText();
			mClickType = mclickType;
			SliderValue.fillAmount = 0;
			mTrans = mBuildInfo;
			ClickSetting();
		}

		/// <summary>
		/// Both listeners test the callback for null, so a row built without one ignores clicks.
		/// </summary>
		public void ClickSetting()
		{
			NoAricheve.GetButton().ButtonAddListener(() => {
				if(mClickType != null)
					mClickType(ClickType.NoArrive);
			});

			GetBtn.GetButton().ButtonAddListener(() => {
				if(mClickType != null)
					mClickType(ClickType.GetBtm);
			});
		}
    }

	/// <summary>
	/// 解锁层级
	/// </summary>
	public RectTransform mContent;
    
    /// <summary>
    /// 层级内容View的移动距离
    /// </summary>
    private Dictionary<RectTransform, float> mDic_contentChi_x;
    /// <summary>
    /// Last total shown on the bar; UpdateSliderUI tweens from it to the stored total, so each
    /// claim animates only the added amount.
    /// </summary>
    private float rmbTextLastValue;
    [Header("特效终点")]
    public Transform EffectTargetpoint;
    /// <summary>
    /// All rows are snapped to this anchored X before the entry slide; moveTime is each row's slide
    /// duration.
    /// </summary>
    private float rightPosX = 941;
    private float moveTime = 0.5f;//移动速度;

    protected override void MAwake ()
    {
		mShareRedData = Singlton<GameShareRedDataMgr>.Instance.ShareRedData;
		mDic_level_iteminfo = new Dictionary<int, ItemInfo>(mChi.Length);
		//创建item
		for(int i = 0; i < GameShareRedData.RewardLevel.Length;i++)
		{
			// A per-iteration copy; capturing i directly would make every closure see the loop's
			// final value, RewardLevel.Length.
			int recordi = i;
			Transform mChiItem = mChi[recordi];
			ItemInfo mItem = new ItemInfo(mChiItem,type => {
				switch(type)
				{
					case ItemInfo.ClickType.NoArrive:
					ShowPublicTip.Instance.Show("需要通关才能领取哟~");
					break;
					//领取按钮
					case ItemInfo.ClickType.GetBtm:
					// The row is marked HadGet and redrawn at once so its claim button hides,
					// while the 10 is added only when the effect finishes.
					mShareRedData.UpdateLevelGetState(GameShareRedData.RewardLevel[recordi],GameShareRedData.GetState.HadGet, true);
					RecheckGameShareData();
					UmengDisMgr.Instance.CountOnPeoples("fh_get",GameShareRedData.RewardLevel[recordi] + "_10");
                    Singlton<MainGame>.Instance.ShowLiuguangEffect(mChiItem.position, EffectTargetpoint.position, () =>
                    {
                        // Goes through the clamping setter, e.g. a total of 195 plus 10 stores
                        // 198.
                        UpdateRmb += 10;
                        UpdateSliderUI();
                    });
                    break;
				}
			});
            mDic_level_iteminfo.Add(GameShareRedData.RewardLevel[recordi], mItem);
			//设置icon
			SetIcon(mItem,GameShareRedData.RewardLevel[recordi]);
		}

		//奖杯领取按钮
		TrophyBtn.ButtonAddListener(() =>
		{
            // Reports the claim count before it is incremented, so the first trophy claim sends
            // "0_9".
            UmengDisMgr.Instance.CountOnPeoples("fh_get", GetRmb_9 + "_9");

            // Decrement, then clamp at zero: with 0 remaining the count stays 0, yet GetRmb_9
            // still rises and 9 is still added after the effect.
            mShareRedData.mShareRedData.TrophyRemains--;
            GetRmb_9++;
            if (mShareRedData.mShareRedData.TrophyRemains < 0)
            {
                mShareRedData.mShareRedData.TrophyRemains = 0;
            }
            mShareRedData.SaveData();
            RecheckGameShareData();
            Singlton<MainGame>.Instance.ShowLiuguangEffect(TrophyBtn.transform.position, EffectTargetpoint.position, () =>
            {
                UpdateRmb += 9;
                UpdateSliderUI();
            });
        });

		//提现按钮
		WtidrawBtn.ButtonAddListener(() => {
			ShowPublicTip.Instance.Show("金额不足");
		});

	}

    /// <summary>
    /// Trophy claim count kept in PlayerPrefs rather than in the shared data; it reads 0 when the
    /// key is absent.
    /// </summary>
    public int GetRmb_9
    {
        get
        {
            return PlayerPrefs.GetInt("Local_gameshare_9",0);
        }
        set
        {
            PlayerPrefs.SetInt("Local_gameshare_9", value);
        }
    }

    public void Start()
    {
        DirBtn.ButtonAddListener(() =>
        {
            DirPane.ShowCanvasGroup();
        });

        CloseBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
    }

    /// <summary>
    /// HideAllChiItem must run before IE_EnterAni, because its first call records each row's home X
    /// that the coroutine slides back to.
    /// </summary>
    public override void OnEnter ()
	{
		IsShowPanel(true);
		//初始化item数据
		HideAllChiItem();
		//检查个人的领取状态
		RecheckGameShareData();
        //检查进度条
        UpdateSliderUI();
        UmengDisMgr.Instance.CountOnNumber("fh_show", null);
        mContent.anchoredPosition = Vector2.zero;
        StartCoroutine("IE_EnterAni");

        if (IsAutoShow)
		{
            IsAutoShow = false;
            // AddTo(this) ties the timer to this component, so it is disposed if the component is
            // destroyed before it fires.
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => 
            {
                if (!GameDataMgr.Simple.Data.IsShowGameShareGuide)
                {
                    GameDataMgr.Simple.Data.IsShowGameShareGuide = true;
                    GameDataMgr.Simple.SaveData();
                    //引导
                    var mGuide = new GuideModelV1(UIPanelManager.Instance.mUIFrameCanvas);
                    mGuide.ShowGuidePoint(GuideModelV1.DirPointType.Down_Left, mChi[0].Find("Item/GetBtn").position, mChi[0]);
                    var isClick = false;

                    // The mask gets its own Button, and the real claim button forwards to it, so a
                    // click on either ends step one; isClick keeps the step from running twice.
                    var mbtn = mGuide.mGuideModel.transform.Find("Mask").gameObject.AddComponent<Button>();
                    mChi[0].Find("Item/GetBtn").GetComponent<Button>().onClick.AddListener(()=> {
                        mbtn.onClick.Invoke();
                    });
                    mbtn.onClick.AddListener(() => {
                        if (isClick)
                            return;
                        isClick = true;
                        mGuide.HideGuidePoint();
                        mGuide.Destroy();
                        //第二步
                        var mguide2 = new GuideModelV1(UIPanelManager.Instance.mUIFrameCanvas);
                        mguide2.ShowGuidePoint(GuideModelV1.DirPointType.Down_Left, CloseBtn.transform.position, CloseBtn.transform);
                        var islick2 = false;
                        var mbtn2 = mguide2.mGuideModel.transform.Find("Mask").gameObject.AddComponent<Button>();
                        // Same pattern for step two; this forwarding listener stays on CloseBtn,
                        // and islick2 turns its later calls into no-ops.
                        CloseBtn.onClick.AddListener(() =>
                        {
                            mbtn2.onClick.Invoke();
                        });
                        mbtn2.onClick.AddListener(() => {
                            if (islick2)
                                return;
                            islick2 = true;
                            mguide2.HideGuidePoint();
                            mguide2.Destroy();
                            UmengDisMgr.Instance.CountOnPeoples("fh_guide", null);
                        });
                    });
                }
            }).AddTo(this);
		}
    }
    /// <summary>
    /// The coroutine is stopped by name, matching the string form used in OnEnter; slides already
    /// started keep running.
    /// </summary>
    public override void OnExit ()
	{
		IsShowPanel(false);
        DirPane.HideCanvasGroup();
        StopCoroutine("IE_EnterAni");
	}
    
    /// <summary>
    /// 改变ui状态
    /// </summary>
    /// <param name="isShow"></param>
	void IsShowPanel(bool isShow)
	{
		// The CanvasGroup is fetched, or added, on first use.
		if (canvasGroup == null)
		{
            canvasGroup = transform.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
        // Undoes a scale below one, such as the zero left by ExitAni, so the fade is visible.
        if(Main != null && Main.localScale.x < 1)
        {
            Main.localScale = Vector3.one;
        }
        canvasGroup.DOFade(isShow ? 1 : 0, 0.2f);
        // Input flags switch at once, so a closing panel stops taking clicks before its 0.2 s fade
        // ends.
        canvasGroup.interactable = isShow;
        canvasGroup.blocksRaycasts = isShow;
	}

    /// <summary>
    /// 隐藏所有层级item
    /// </summary>
    void HideAllChiItem()
    {
        // Home positions are recorded only on the first call, before any row is moved; a later
        // capture would record rightPosX instead.
        if (mDic_contentChi_x == null)
        {
            mDic_contentChi_x = new Dictionary<RectTransform, float>(10);
            for (int i = 0; i < mContent.childCount; i++)
            {
                var rect = mContent.GetChild(i).Find("Item").GetComponent<RectTransform>();
                mDic_contentChi_x.Add(rect, rect.anchoredPosition.x);
            }
        }
        for (int i = 0; i < mContent.childCount; i++)
        {
            var rect = mContent.GetChild(i).Find("Item").GetComponent<RectTransform>();

            // A zero-length tween moves each row to rightPosX, ready for the slide-in.
            rect.DOAnchorPosX(rightPosX, 0);
        }
    }

    /// <summary>
    /// Each row's slide starts 0.05 s after the previous one; with five rows the last starts at 0.2
    /// s and ends around 0.7 s.
    /// </summary>
    IEnumerator IE_EnterAni()
    {
        var delay = new WaitForSeconds(0.05f);

        for (int i = 0; i < mContent.childCount; i++)
        {
            var rect = mContent.GetChild(i).Find("Item").GetComponent<RectTransform>();

            rect.DOAnchorPosX(mDic_contentChi_x[rect], moveTime).SetEase(Ease.OutCubic);
            yield return delay;
        }
        yield return null;
    }

	/// <summary>
	/// 检查分红领取信息
	/// </summary>
	void RecheckGameShareData()
	{
		//遍历数据
		var mGetState = mShareRedData.mShareRedData.Dic_GetState;
		// When the state dictionary is null, no row is redrawn, but the trophy button and its
		// count still refresh.
		if(mGetState != null)
		{
			foreach(var item in mGetState)
			{
				IDebug.Log("GameSharePanel:"+item.Key+":"+item.Value);
				UpdateUI(item.Key,item.Value);
			}
		}

		//检查奖杯是否能领取
		var isTypGet = mShareRedData.mShareRedData.TrophyRemains > 0;
		TrophyBtn.interactable = isTypGet;
		RewardCanGets.text = "分红奖杯:  " + mShareRedData.mShareRedData.TrophyRemains;
	}

    //当前ui值
    void UpdateSliderUI()
    {
        UpdateHaveRmbUI(rmbTextLastValue, UpdateRmb,0.5f);
        rmbTextLastValue = UpdateRmb;
    }

    //获得总金额
    public int MaxRmb = 199;

    /// <summary>
    /// The getter reads the shared data directly; the setter clamps values above 198 and saves on
    /// every write.
    /// </summary>
    float UpdateRmb
    {
        get
        {
            return mShareRedData.mShareRedData.HaveRmb;
        }
        set
        {
            if (value > 198)
                value = 198;
            mShareRedData.mShareRedData.HaveRmb = value;
            mShareRedData.SaveData();
        }
    }

	/// <summary>
	/// Locked and unreached tiers show Icon2, while reached and claimed tiers show Icon; a claimed
	/// row moves to the last sibling, so it sorts to the end of its layout.
	/// </summary>
	void UpdateUI(int level,GameShareRedData.GetState mstate)
	{
		var mInfo = mDic_level_iteminfo[level];
		switch(mstate)
		{
			case GameShareRedData.GetState.NoLock:
			mInfo.Icon2.enabled = true;
			mInfo.Icon.enabled = false;
			mInfo.HadGetIcon.HideCanvasGroup();
			mInfo.NoAricheve.HideCanvasGroup();
			mInfo.GetBtn.HideCanvasGroup();
			break;
			case GameShareRedData.GetState.NoAchieve:
			mInfo.HadGetIcon.HideCanvasGroup();
			mInfo.NoAricheve.ShowCanvasGroup();
			mInfo.GetBtn.HideCanvasGroup();
			mInfo.Icon2.enabled = true;
			mInfo.Icon.enabled = false;
			break;
			case GameShareRedData.GetState.Achieve:
			mInfo.HadGetIcon.HideCanvasGroup();
			mInfo.NoAricheve.HideCanvasGroup();
			mInfo.Icon.enabled = true;
			mInfo.Icon2.enabled = false;
			mInfo.GetBtn.ShowCanvasGroup();
			break;
			case GameShareRedData.GetState.HadGet:
			mInfo.HadGetIcon.ShowCanvasGroup();
			mInfo.NoAricheve.HideCanvasGroup();
			mInfo.GetBtn.HideCanvasGroup();
			mInfo.Icon.enabled = true;
			mInfo.Icon2.enabled = false;
			mInfo.mTrans.SetAsLastSibling();
			break;
		}
        

        // Progress: with no building info the row shows 0%, and NoLock leaves the fill unchanged.
        // NoAchieve with brickIndex 0 shows 0%; otherwise it tweens to BuildingSchdule.Value
        // percent, e.g. 45 gives fill 0.45 and "45.00%". Achieve and HadGet fill to 100% over one
        // second.
        BuildingInfo b;
        GameDataMgr.Complex.Data.mDic_BuildingInfo.TryGetValue(level, out b);
        if(b==null)
        {
            mInfo.SliderValue.fillAmount = 0;
            mInfo.SliderText.text = "0.00%";
        }
        else
        {
            switch (mstate)
            {
                case GameShareRedData.GetState.NoLock:
                    break;
                case GameShareRedData.GetState.NoAchieve:
                    if (b.brickIndex == 0)
                    {
                        mInfo.SliderValue.fillAmount = 0;
                        mInfo.SliderText.text = "0.00%";
                    }
                    else
                    {
                        mInfo.SliderValue.DOFillAmount(Singlton<GameBuildingMgr>.Instance.BuildingSchdule.Value * 0.01f, 1).SetEase(Ease.Linear)
                            .OnUpdate(() =>
                            {
                                mInfo.SliderText.text = (mInfo.SliderValue.fillAmount * 100).ToString("0.00") + "%";
                            });
                    }
                    break;
                case GameShareRedData.GetState.Achieve:
                case GameShareRedData.GetState.HadGet:
                    mInfo.SliderValue.DOFillAmount(1, 1).SetEase(Ease.Linear)
                        .OnUpdate(() =>
                        {
                            mInfo.SliderText.text = (mInfo.SliderValue.fillAmount * 100).ToString("0.00") + "%";
                        });
                    break;
            }
        }
        
        // Names are indexed by level minus one, so levels are 1-based and must not exceed
        // RewardLevelName's length.
        mInfo.Text.text = GameShareRedData.RewardLevelName[level - 1];
	}

    /// <summary>
    /// The bar fills to target / MaxRmb, e.g. 100 / 199 ≈ 0.503. The text tweens a local copy of
    /// nowvalue over a fixed 0.5 s and truncates it to an int, giving "100/199元".
    /// </summary>
    void UpdateHaveRmbUI(float nowvalue, float targetvalue,float moveTime)
    {
        HaveRmbSliderValue.DOFillAmount(targetvalue / MaxRmb,moveTime).SetEase(Ease.Linear);

        DOTween.To(() => nowvalue, x => nowvalue = x, targetvalue, 0.5f).
            OnUpdate(() =>
            {
                HaveRmb.text = (int)nowvalue + "/" + MaxRmb + "元";
            });
    }

	/// <summary>
	/// 设置图标
	/// </summary>
    void SetIcon(ItemInfo info,int level)
    {
        IDebug.Log("设置关卡:" + level);
		// Levels below 10 are zero-padded, e.g. 3 loads "fblt_vfta_03" and 12 loads
		// "fblt_vfta_12".
		info.Icon.SetImage(Resources.Load<Sprite>("UIMap/fblt_vfta_"+ (level < 10 ? "0" + level : level + "")));
		info.Icon2.SetImage(Resources.Load<Sprite>("UIMap/V2_26/vfta_ytaaltu_" + (level < 10 ? "0" + level : level + "")));
    }


    #region 动画
    /// <summary>
    /// Pops Main to full scale with an overshoot over 0.3 s; ExitAni below shrinks it to zero with
    /// the reverse ease.
    /// </summary>
    void EnterAni()
    {
        Main.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }

    void ExitAni()
    {
        Main.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
    }
    #endregion
}
