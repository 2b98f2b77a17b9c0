/*
 * Lists the current map's ornament rewards as rows ordered by required build progress, and lets
 * the player claim each one through the red panel. OrnamentInfoSetting collects every
 * MapSchduelListen in the scene and sorts them. It then reuses or clones row transforms, caches
 * their widgets in mDic_trans_infoItem and binds a claim handler to each row. UpdateButtonUI
 * decides for each row whether the ornament is claimed, claimable or not yet reached. Claiming
 * pushes the red panel, whose callbacks play a rewarded ad, grant coins and cash, record the claim
 * and refresh that row. The list is rebuilt, with the banner shown, each time the panel is entered
 * or resumed, and the banner is hidden on pause and exit.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class OrnamentPanel : BasePanel
{
    public Transform Area;
    [Serializable]
    public class InfoItem
    {
        public Transform mInfoItem;
        public Image Icon;
        public Text Name;
        public Text Dir;
        public Button NoAttainBtn;
        public Button AttainBtn;
        public Transform Ornamented;
        public InfoItem(Transform mtrans, Image micon, Text mname, Text mdir, Button mNoAttainBtn, Button mAttainBtn, Transform mOrnamentedText)
        {
            this.mInfoItem = mtrans;
            this.Icon = micon;
            this.Name = mname;
            this.Dir = mdir;
            this.NoAttainBtn = mNoAttainBtn;
            this.AttainBtn = mAttainBtn;
            this.Ornamented = mOrnamentedText;
        }
    }
    public Transform mFirstItem;
    /// <summary>
    /// Keyed by row transform; since rows are reused across rebuilds, new entries are needed only
    /// for transforms not seen before.
    /// </summary>
    private Dictionary<Transform, InfoItem> mDic_trans_infoItem = new Dictionary<Transform, InfoItem>(10);
    public Button CloseBtn;

    private Action mExitAction;
    private void Start()
    {
        CloseBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
    }

    private void OrnamentInfoSetting()
    {
        // Every MapSchduelListen in the loaded scene supplies one row; an empty result leaves all
        // rows hidden.
        var MapOrnameInfoArray = GameObject.FindObjectsOfType<MapSchduelListen>();
        var area = mFirstItem.parent;
        // Hides every existing row first, so rows beyond the current count stay hidden after a
        // rebuild.
        for (int i = 0; i < area.childCount; i++)
        {
            area.GetChild(i).gameObject.SetActive(false);
        }
        //小到大顺序
        for (int i = 0; i < MapOrnameInfoArray.Length - 1; i++)
        {
            // Bubble sort by SchduleValue: values 50, 20, 80 become 20, 50, 80. Equal values keep
            // their order because only a strictly greater value swaps.
            for (int j = 0; j < MapOrnameInfoArray.Length - 1 - i; j++)
            {
                var first = MapOrnameInfoArray[j];
                var next = MapOrnameInfoArray[j + 1];
                if (first.MUIShowInfo.SchduleValue > next.MUIShowInfo.SchduleValue)
                {
                    MapOrnameInfoArray[j] = next;
                    MapOrnameInfoArray[j + 1] = first;
                }
            }
        }
        var len = MapOrnameInfoArray.Length;
        for (int i = 0; i < len; i++)
        {
            MapSchduelListen mapOrnameInfo = MapOrnameInfoArray[i];
            InfoItem infoitem = null;
            Transform mInfo = null;
            // Row i reuses Area's i-th child, and mFirstItem is cloned only when Area has fewer
            // children than there are ornaments.
            if (i < Area.childCount)
            {
                mInfo = Area.GetChild(i);
            }
            if (mInfo == null)
            {
                mInfo = mFirstItem.Clone();
            }
            else
            {
                mInfo.gameObject.SetActive(true);
            }

            // A null result means this transform has no cached widgets yet, so they are looked up
            // by child name below.
            infoitem = mDic_trans_infoItem.TryGet(mInfo);
            if (infoitem == null)
            {
                // Each row needs children named Icon, Name, SchduleDir, NoAttainBtn, AttainBtn and
                // Ornamented.
                infoitem = new InfoItem(mInfo, mInfo.Find("Icon").GetImage(), mInfo.Find("Name").GetText(), mInfo.Find("SchduleDir").GetText(), mInfo.Find("NoAttainBtn").GetButton(), mInfo.Find("AttainBtn").GetButton(), mInfo.Find("Ornamented"));
                mDic_trans_infoItem.Add(mInfo, infoitem);
                if(!mDic_trans_infoItem.ContainsKey(mInfo))
                {
                    mDic_trans_infoItem.Add(mInfo, infoitem);
                }
            }

            infoitem.Icon.SetImage(mapOrnameInfo.MUIShowInfo.UISprite);
            infoitem.Name.text = mapOrnameInfo.MUIShowInfo.OrnamentName;
            // Shows the required progress percentage, for example 30 for a SchduleValue of 30.
            infoitem.Dir.text = string.Format("完成{0}%获得", mapOrnameInfo.MUIShowInfo.SchduleValue);
            // Rows are reused on every rebuild, so handlers bound during earlier rebuilds are
            // cleared before the new one is bound.
            infoitem.AttainBtn.onClick.RemoveAllListeners();
            infoitem.AttainBtn.ButtonAddListener(() =>
            {
                // The cash amount is computed once per click from the current HaveRmb and reused
                // when the reward is granted at the end.
                var mrmb = Singlton<MainGame>.Instance.GetGameRedRmb(Singlton<MainGame>.Instance.HaveRmb.Value);
                var mData = new RedpanelV2.Data(RedpanelV2.PanelShowType.One, 
                    RedpanelV2.TwoPanelBtnShowType.BtnInfo0, 
                    mrmb,
                    (mpanel, mbtn) =>
                    {
                        switch (mbtn)
                        {
                            // Closing the first state only pops the red panel and grants nothing.
                            case RedpanelV2.PanelClickBtn.One_CloseBtn:
                                UIPanelManager.Instance.PopPanel();
                                break;
                            case RedpanelV2.PanelClickBtn.One_OpenBtn:
                                // The reward steps run only in the ad's completion callback. Coins
                                // are added, a coin effect is placed at the canvas centre and
                                // recycled after one second, the panel switches to its second
                                // state, and the claim is stored for this level and progress
                                // value.
                                GameAdControl.Instance.ShowRwAd("zs_lq_video", () =>
                                {
                                    Singlton<MainGame>.Instance.AddGameCoin(Singlton<GetDataMgr>.Instance.DtGetCoin());

                                    //飞金币特效
                                    var meffectInfo = EffectMgr.GetEffect("effect_jinbisan");
                                    var meffect = meffectInfo.GetEffect();
                                    meffect.SetParent(UIPanelManager.Instance.mUIFrameCanvas);
                                    meffect.SetAsLastSibling();
                                    var rectmeffect = meffect.GetComponent<RectTransform>();
                                    rectmeffect.anchoredPosition3D = Vector3.zero;
                                    rectmeffect.localScale = Vector3.one;
                                    Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
                                    { 
                                        meffectInfo.RecycleEffect(meffect);
                                    });

                                    mpanel.OnePanelIsShow(false);
                                    mpanel.TwoPanelIsShow(true, true);
                                    GamePrefabsData.GameScenseOrnamentInfo.UpdateInfo_Premiums(Singlton<MainGame>.Instance.ShowingLevel, mapOrnameInfo.MUIShowInfo.SchduleValue, true);
                                });
                                break;
                            // Leaving the second state grants the cash and refreshes the row,
                            // which now takes the claimed branch because the claim was recorded in
                            // the ad callback.
                            case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                            case RedpanelV2.PanelClickBtn.Two_GetBtn:
                                UIPanelManager.Instance.PopPanel();
                                Singlton<MainGame>.Instance.UpdateGameRmb(mrmb);
                                UpdateButtonUI(mapOrnameInfo, infoitem);
                                break;
                            case RedpanelV2.PanelClickBtn.Two_OpenAginBtn:
                            case RedpanelV2.PanelClickBtn.Two_DirectGetBtn:
                            case RedpanelV2.PanelClickBtn.DoubleGetBtn:
                                break;
                        }
                    });
                UIPanelManager.Instance.PushPanel(PanelType.RedPanel,false,mData);
            });
            UpdateButtonUI(mapOrnameInfo, infoitem);
        }
        // Tweens the list back to the top over half a second.
        Area.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.5f);
    }


    /// <summary>
    /// With isShow false, a claimed row leaves the map ornament untouched; every caller shown uses
    /// the default of true.
    /// </summary>
    private void UpdateButtonUI(MapSchduelListen mapOrnameInfo, InfoItem infoitem, bool isShow = true)
    {
        var level = Singlton<MainGame>.Instance.ShowingLevel;
        //1、奖励已领取：显示装饰物，隐藏按钮
        int isAttainSchdule = mapOrnameInfo.MUIShowInfo.SchduleValue;
        // A stored claim takes priority over progress: the row shows the ornamented marker and
        // hides both buttons.
        var schduleInfo = GamePrefabsData.GameScenseOrnamentInfo.IsGetPremiums(level, isAttainSchdule);
        if (schduleInfo)
        {
            if (isShow)
                mapOrnameInfo.Show();
            infoitem.NoAttainBtn.transform.HideCanvasGroup();
            infoitem.AttainBtn.transform.HideCanvasGroup();
            infoitem.Ornamented.transform.ShowCanvasGroup();
            return;
        }
        //2、装饰物,没有显示
        mapOrnameInfo.Hide();
        //获取当前关卡的建造进度
        //3、装饰物没有获得，按进度显示领取或未达成
        int attainOrnamentSchduleValue = mapOrnameInfo.MUIShowInfo.SchduleValue;
        GamePrefabsData.GameBuildingSchduleInfo.LevelSchduleInfo(Singlton<MainGame>.Instance.ShowingLevel, out var brickCurrent, out var brickMax, out var _);
        // Progress percent is bricks placed divided by the level's total, times 100. With 30 of
        // 120 bricks it is 25, so a value of 25 enables AttainBtn while a value of 30 shows
        // NoAttainBtn. If brickMax is 0, float division gives infinity (claimable) when bricks
        // exist, or NaN (not reached) at 0/0.
        if ((float)brickCurrent / (float)brickMax * 100 >= attainOrnamentSchduleValue)
        {
            infoitem.NoAttainBtn.transform.HideCanvasGroup();
            infoitem.AttainBtn.transform.ShowCanvasGroup();
            infoitem.Ornamented.transform.HideCanvasGroup();
        }
        else
        {
            infoitem.NoAttainBtn.transform.ShowCanvasGroup();
            infoitem.AttainBtn.transform.HideCanvasGroup();
            infoitem.Ornamented.transform.HideCanvasGroup();
        }
    }


    /// <summary>
    /// Entering rebuilds the whole list, so it matches the current level's progress and claims.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        GameAdControl.Instance.ShowBanner("banner");
        //检测一遍
        OrnamentInfoSetting();
    }
    /// <summary>
    /// Also rebuilds the list, so the rows reflect any claim made while the panel was paused.
    /// </summary>
    public override void OnSume()
    {
        base.OnSume();
        GameAdControl.Instance.ShowBanner("banner");
        //检测一遍
        OrnamentInfoSetting();
    }

    public override void OnPause()
    {
        base.OnPause();
        GameAdControl.Instance.HideBanner();
    }
    public override void OnExit()
    {
        base.OnExit();
        GameAdControl.Instance.HideBanner();
        GameAdControl.Instance.ShowIntAd("zs_half_int", false);
        // If mExitAction is set, it runs once, one second after exit, and is then cleared;
        // AddTo(this) disposes the timer if this object is destroyed first.
        Observable.Timer(TimeSpan.FromSeconds(1d)).Subscribe(_ =>
        {
            if (mExitAction != null)
            {
                mExitAction();
                mExitAction = null;
            }
        }).AddTo(this);
    }
}
