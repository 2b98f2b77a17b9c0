/*
 * Spawns a clickable reward box at this point on a fixed timer and pays out through the red panel
 * when it is clicked. Start destroys the point when the current level's building is done, hides
 * the point's own mesh and indexes the prefab list. AutoCreat then drops a random prefab on each
 * tick, gives GamePropDropItem a click callback that calls ClickReward, and destroys the box after
 * DropObjStopTime seconds. The mIsBeClick flag, shared by the click callback and the timer, makes
 * the tick after a click spawn nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// 金币掉落物品
/// </summary>
public class GamePropDropPoint : MonoBehaviour
{

    [Serializable] public class PrefabsInfo {
        public GameObject Prefab;
        public DropType Type;
    }
    public enum DropType {
        RedRmb,     // 道具
    }

    [Tooltip("预设体和类型对应")] public PrefabsInfo[] PrefabsInfos;
    [Tooltip("掉落时间间隔")] public int DropTimeDis = 60;
    [Tooltip("奖励停留时间")] public int DropObjStopTime = 7;
    private GameObject mNowShowObj;
    /// <summary>
    /// Set by a click and cleared by the next tick, which then skips its drop.
    /// </summary>
    private bool mIsBeClick;

    /// <summary>
    /// Maps each position in PrefabsInfos to its entry, so index 0 is the first element.
    /// </summary>
    Dictionary<int, PrefabsInfo> mDic_index_info;

    void Start()
    {
        // 判断是否显示
        int mNumber = TryParseExtension.TryParseInt(SceneManager.GetActiveScene().name.Replace("Level", ""));
        BuildingInfo mBuildingInfo = GameDataMgr.Complex.Data.mDic_BuildingInfo.TryGet(mNumber);
        if (mBuildingInfo != null && mBuildingInfo.IsCompleted)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        // The point's own mesh is hidden so only the dropped box is seen.
        GetComponent<MeshRenderer>().enabled = false;
        int mLen = PrefabsInfos.Length;
        mDic_index_info = new Dictionary<int, PrefabsInfo>(mLen);
        for (int i = 0; i < mLen; i++)
        {
            var mitem = PrefabsInfos[i];
            mDic_index_info.Add(i, mitem);
        }

        // 自动触发
        AutoCreat();
    }


    private void AutoCreat()
    {
        // The tick is fixed at 15 seconds. For example, a box dropped at 15 s and clicked at 18 s
        // makes the 30 s tick skip, and the next box falls at 45 s.
        Observable.Interval(TimeSpan.FromSeconds(15)).Subscribe(_ =>
        {
            // No boxes drop until guide step 15 is reached.
            if(GameDataMgr.Simple.Data.GuideNowStep < 15) return;
            if (mIsBeClick)
            {
                mIsBeClick = false;
                return;
            }
            if (PrefabsInfos.Length == 0) return;

            // The integer overload excludes the maximum, so the index runs from 0 to Length - 1
            // and is a key in the map.
            int mIndex = UnityEngine.Random.Range(0, PrefabsInfos.Length);
            PrefabsInfo mPropInfo = mDic_index_info.TryGet(mIndex);
            GameObject mPropObj = GameObject.Instantiate(mPropInfo.Prefab);
            mNowShowObj = mPropObj;

            // 广告状态
            Transform mad = mPropObj.transform.Find("WorldCanvas/parent/Image/ad");
            // The ad badge is hidden while the first-box offer is pending and shown on every later
            // box.
            mad.gameObject.SetActive(!GameDataMgr.Simple.Data.IsFristBox);


            Vector3 mpos = transform.position;
            Vector3 moffset = new Vector3(0, 50, 0);
            // The box starts 50 units above the point and bounces down onto it over 2 seconds.
            Vector3 mfinalPos = mpos + moffset;

            mPropObj.transform.position = mfinalPos;
            mPropObj.transform.DOMove(mpos, 2f, false).SetEase(Ease.OutBounce);
            AudioController.Play("BoxHitMap");

            GamePropDropItem mPropDropItem = mPropObj.AddComponent<GamePropDropItem>();
            // The callback runs at most once, because GamePropDropItem clears it after the first
            // click.
            mPropDropItem.Init(() =>
            {
                mIsBeClick = true;
                ClickReward(mPropInfo.Type);
                mPropDropItem.DestroyThis();
                mNowShowObj = null;
            });

            // Removes the box after DropObjStopTime seconds, clicked or not; AddTo ties the timer
            // to this point's lifetime.
            Observable.Timer(TimeSpan.FromSeconds(DropObjStopTime)).Subscribe(_1 =>
            {
                mPropDropItem.DestroyThis();
                mNowShowObj = null;
            }).AddTo(this);

        }).AddTo(this);
    }

    /// <summary>
    /// Chooses one of two panel flows from IsFristBox. The first box pays 30 percent of
    /// GetGameRedRmb for the current balance with no ad; for example it pays 3 when that call
    /// returns 10. Later boxes pay the full value and put the second panel and the doubled reward
    /// behind rewarded ads.
    /// </summary>
    private void ClickReward(DropType type)
    {
        if (GameDataMgr.Simple.Data.IsFristBox)
        {
            // The flag is cleared and saved before any button is pressed; only the close button on
            // the first panel sets it back.
            GameDataMgr.Simple.Data.IsFristBox = false;
            float rewardValue = MainGame.Instance.GetGameRedRmb(MainGame.Instance.HaveRmb.Value) * 0.3f;

            var mPanelParam = new RedpanelV2.Data(
                        RedpanelV2.PanelShowType.One,
                        RedpanelV2.TwoPanelBtnShowType.BtnInfo0,
                        rewardValue,
                       (mpanel, mbtn) => {
                           var mclickType = (RedpanelV2.PanelClickBtn)mbtn;
                           switch (mclickType)
                           {
                               case RedpanelV2.PanelClickBtn.One_CloseBtn:

                                   // 选择不领取
                                   GameDataMgr.Simple.Data.IsFristBox = true;
                                   // 关闭面板
                                   UIPanelManager.Instance.PopPanel();

                                   break;
                               case RedpanelV2.PanelClickBtn.One_OpenBtn:
                                   // 显示二面板
                                   mpanel.OnePanelIsShow(false);
                                   mpanel.TwoPanelIsShow(true,true);
                                   break;
                               case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                                   // 获得直接关闭
                                   MainGame.Instance.UpdateGameRmb(rewardValue);
                                   UIPanelManager.Instance.PopPanel();
                                   break;
                               case RedpanelV2.PanelClickBtn.Two_GetBtn:

                                   MainGame.Instance.UpdateGameRmb(rewardValue);
                                   UIPanelManager.Instance.PopPanel();

                                   break;
                           }

                           // Counted on every button press in this panel, not once per box.
                           UmengDisMgr.Instance.CountOnNumber("box", GameDataMgr.Simple.Data.GameLevel.ToString());
                       });
            RedpanelV2.IsShowVideoIcon = false;
            UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, mPanelParam);
            GameDataMgr.Simple.SaveData();
        }
        else
        {
            float reawardValue =  MainGame.Instance.GetGameRedRmb(MainGame.Instance.HaveRmb.Value);

            var mPanelParam = new RedpanelV2.Data(
                        RedpanelV2.PanelShowType.One,
                        RedpanelV2.TwoPanelBtnShowType.BtnInfo2,
                        reawardValue,
                       (mpanel, mbtn) => {
                           var mclickType = (RedpanelV2.PanelClickBtn)mbtn;
                           switch (mclickType)
                           {
                               case RedpanelV2.PanelClickBtn.One_CloseBtn:
                                   // 关闭面板
                                   UIPanelManager.Instance.PopPanel();
                                   // Closing without opening still shows an interstitial ad.
                                   GameAdControl.Instance.ShowIntAd("box_close_half");
                                   break;
                               case RedpanelV2.PanelClickBtn.One_OpenBtn:
                                   // The second panel appears only from the rewarded ad's
                                   // callback.
                                   GameAdControl.Instance.ShowRwAd("box_video", new AndroidControl.Callback(() =>
                                   {
                                       GameAdControl.Instance.ShowIntAd("box_hbshow_half");
                                       // 显示二面板
                                       mpanel.OnePanelIsShow(false);
                                       mpanel.TwoPanelIsShow(true,true);
                                   }));
                                   break;
                               case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                                   // 获得直接关闭
                                   MainGame.Instance.UpdateGameRmb(reawardValue);
                                   UIPanelManager.Instance.PopPanel();

                                   break;
                               case RedpanelV2.PanelClickBtn.Two_DirectGetBtn:
                                   // 获得直接关闭
                                   MainGame.Instance.UpdateGameRmb(reawardValue);
                                   UIPanelManager.Instance.PopPanel();
                                   break;
                               case RedpanelV2.PanelClickBtn.DoubleGetBtn:
                                   // 视频翻倍
                                   GameAdControl.Instance.ShowRwAd("box_video", new AndroidControl.Callback(() =>
                                   {
                                       // After the doubled payout the second panel is shown again
                                       // with the BtnInfo0 button set; Two_GetBtn only pops the
                                       // panel and pays nothing itself.
                                       mpanel.TwoPanelIsShow(true, RedpanelV2.TwoPanelBtnShowType.BtnInfo0);
                                       MainGame.Instance.UpdateGameRmb(reawardValue * 2);
                                       mpanel.RefreshUI(reawardValue * 2,MainGame.Instance.HaveRmb.Value);
                                       UmengDisMgr.Instance.CountOnNumber("box_normal", GameDataMgr.Simple.Data.GameLevel.ToString());
                                   }));
                                   break;
                               case RedpanelV2.PanelClickBtn.Two_GetBtn:
                                   UIPanelManager.Instance.PopPanel();
                                   break;
                               case RedpanelV2.PanelClickBtn.Two_OpenAginBtn:
                                   break;
                           }

                           
                       });

            UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, mPanelParam);
        }
        // Counted each time a box is clicked, whichever branch ran.
        UmengDisMgr.Instance.CountOnNumber("box_show", GameDataMgr.Simple.MakingLevel.ToString());
    }


}
