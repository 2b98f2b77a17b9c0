/*
 * Drives one building slot on the level map. It shows the slot's progress bar, selection marker
 * and buttons, and runs a countdown to a repeatable coin reward once the building is done. Start
 * wires the three buttons and subscribes to three shared streams: UIMapMgr's MakeIndex and
 * ClickIndex, and the game clock's NowTimeListening. All three read the same building records in
 * GameDataMgr.Complex.Data. The canCoin flag links the clock tick, which sets it when the
 * countdown expires, to the house click, which claims the reward and restarts the countdown. Each
 * subscription is tied to this component's lifetime with AddTo.
 */
using UnityEngine.UI;
using UnityEngine;
using UniRx;
using System;
using BayatGames.SaveGamePro;
using UnityEngine.EventSystems;
using System.Data.Common;

public class BuildItem : MonoBehaviour
{
    private static Vector3 effectOffset = new Vector3(0, 0.3f, 0);
    private static Vector3 effectScale = new Vector3(0.2f, 0.2f, 0.2f);

    /// <summary>
    /// Length of the reward countdown in seconds (180). It counts from buildCompletesTime, which is
    /// reset each time the reward is claimed.
    /// </summary>
    private static int mRewardTime = 3 * 60;
    /// <summary>
    /// Seconds RefreshSelf waits before it reads the building's progress.
    /// </summary>
    private static float DelayRefreshTime = 0.2f;

    public int LevelIndex;
    public Text nameText;
    [Tooltip("正在打造图片")]
    public Transform buildImg;
    [Tooltip("可以打造状态")]
    public Transform canBuild;
    [Tooltip("可以手机金币状态")]
    public Transform Coin;
    [Tooltip("倒计时状态")]
    public Transform cutDownCoin;
    [Tooltip("打造按钮")]
    public Button buildBtn;
    [Tooltip("参观按钮")]
    public Button visitBtn;
    [Tooltip("建造打造进度")]
    public Image BuildPro;
    public Button houseBtn;

    /// <summary>
    /// Set to true by the clock subscription when the countdown runs out and cleared when the
    /// reward panel opens. The ClickIndex subscription also reads it to decide whether the coin
    /// icon comes back.
    /// </summary>
    private bool canCoin = false;
    [Tooltip("当前正在的下标")]
    public Transform nowIndex;
    void Start()
    {
        // Overwrites whatever the inspector assigned to nowIndex with the child named "point", so
        // that child must exist.
        nowIndex = transform.Find("point");
        buildBtn.ButtonAddListener(() =>
        {
            UIMapMgr.Instance.SkipScense(LevelIndex);
        });
        visitBtn.ButtonAddListener(() =>
        {
            UIMapMgr.Instance.SkipScense(LevelIndex);
        });
        houseBtn.ButtonAddListener(() =>
        {
            UIMapMgr.Instance.ClickIndex.Value = LevelIndex;
            if (UIMapMgr.Instance.ClickIndex.Value == LevelIndex)
            {
                IDebug.Log("进来下标" + LevelIndex);
                // The dictionary is indexed directly, so LevelIndex must have an entry or a
                // KeyNotFoundException is thrown.
                if (GameDataMgr.Complex.Data.mDic_BuildingInfo[LevelIndex].IsCompleted)//完成状态
                {
                    if (canCoin)
                    {
                        UmengDisMgr.Instance.CountOnNumber("map_hb_achieve");
                        canCoin = false;
                        // The reward amount is computed from the player's current balance, before
                        // any ad is shown.
                        float rmb = Singlton<MainGame>.Instance.GetGameRedRmb(Singlton<MainGame>.Instance.HaveRmb.Value);
                        RedpanelV2.Data data = new RedpanelV2.Data(RedpanelV2.PanelShowType.One, RedpanelV2.TwoPanelBtnShowType.BtnInfo0, rmb, (mpanel, mclickBtn) =>
                        {
                            switch (mclickBtn)
                            {
                                case RedpanelV2.PanelClickBtn.One_CloseBtn:
                                    UIPanelManager.Instance.PopPanel();
                                    break;
                                case RedpanelV2.PanelClickBtn.One_OpenBtn:
                                    // The amount is credited only in the rewarded-ad success
                                    // callback, which also switches the panel from its first view
                                    // to its second.
                                    GameAdControl.Instance.ShowRwAd("map_hb_video",
                                        () =>
                                        {
                                            mpanel.OnePanelIsShow(false);
                                            mpanel.TwoPanelIsShow(true, true);
                                            Singlton<MainGame>.Instance.UpdateGameRmb(rmb);
                                            UmengDisMgr.Instance.CountOnNumber("map_hb_get");
                                        });
                                    break;
                                case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                                case RedpanelV2.PanelClickBtn.Two_GetBtn:
                                    UIPanelManager.Instance.PopPanel();

                                    break;
                                default:
                                    break;
                            }
                        });
                        UIPanelManager.Instance.PushPanel(PanelType.RedPanel, data);
                        Coin.gameObject.SetActive(false);
                        // Resetting the completion time restarts the 180-second countdown that the
                        // clock subscription computes from this value.
                        GameDataMgr.Complex.Data.mDic_BuildingInfo[LevelIndex].buildCompletesTime = GameTime.GameClock.NowTime;
                    }
                    else
                    {
                        visitBtn.gameObject.SetActive(true);
                        cutDownCoin.gameObject.SetActive(true);
                    }
                }
                else//未完成状态
                {
                    // Levels missing from mList_CanMeanTimeBuild fall through, so a click on them
                    // does nothing.
                    if (GameDataMgr.Complex.Data.mList_CanMeanTimeBuild.Contains(LevelIndex))//打造状态
                    {
                        if (LevelIndex == GameDataMgr.Simple.MakingLevel)
                        {
                            // If that level's scene is already showing, closing the panel returns
                            // to it instead of reloading the scene.
                            if (LevelIndex == Singlton<MainGame>.Instance.ShowingLevel)
                            {
                                UIPanelManager.Instance.PopPanel();
                                return;
                            }

                            UIMapMgr.Instance.SkipScense(LevelIndex);
                        }
                        else
                        {
                            buildBtn.gameObject.SetActive(true);
                        }
                    }
                }
            }
        });

        UIMapMgr.Instance.MakeIndex.Subscribe((int value) =>
        {
            if (value == LevelIndex)
            {
                nowIndex.gameObject.SetActive(true);
                nowIndex.SetParent(transform.parent.parent);

                // This tests key presence in mDic_BuildingIsComplete, not the IsCompleted flag
                // used elsewhere.
                if (!GameDataMgr.Complex.Data.mDic_BuildingIsComplete.ContainsKey(LevelIndex))//未完成主动打造状态
                {
                    buildImg.gameObject.SetActive(true);
                    canBuild.gameObject.SetActive(false);
                    // The float cast avoids integer division: 30 bricks placed of 120 gives a fill
                    // of 0.25.
                    BuildPro.fillAmount = GameDataMgr.Complex.Data.mDic_BuildingInfo[LevelIndex].brickIndex / (float)MapDataGet.GetData(LevelIndex).BrickCounts;
                }
            }
            else
            {
                buildImg.gameObject.SetActive(false);
                nowIndex.gameObject.SetActive(false);
                nowIndex.SetParent(transform);
                if (GameDataMgr.Complex.Data.mDic_BuildingInfo.ContainsKey(LevelIndex) && GameDataMgr.Complex.Data.mDic_BuildingInfo[LevelIndex].IsCompleted)
                {
                    BuildPro.fillAmount = 1;
                }
                else if (GameDataMgr.Complex.Data.mList_CanMeanTimeBuild.Contains(LevelIndex))
                {
                    BuildPro.fillAmount = GameDataMgr.Complex.Data.mDic_BuildingInfo[LevelIndex].brickIndex / (float)MapDataGet.GetData(LevelIndex).BrickCounts;
                    canBuild.gameObject.SetActive(true);

                    // A building that is both listed as buildable and completed keeps its bar but
                    // hides the buildable marker.
                    if (GameDataMgr.Complex.Data.mDic_BuildingInfo[LevelIndex].IsCompleted)
                    {
                        canBuild.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // A building that is neither completed nor buildable gets its progress bar
                    // hidden.
                    canBuild.gameObject.SetActive(false);
                    BuildPro.fillAmount = 0;
                    BuildPro.gameObject.SetActive(false);
                }
            }
        }).AddTo(this);

        UIMapMgr.Instance.ClickIndex.Subscribe((int vaule) =>
        {
            if (vaule == LevelIndex)
            {
                if (GameDataMgr.Complex.Data.mDic_BuildingInfo[LevelIndex].IsCompleted && !canCoin)//完成状态
                {
                    visitBtn.gameObject.SetActive(true);
                    cutDownCoin.gameObject.SetActive(true);
                }
            }
            else//显示自己处于打造状态的
            {
                // On another slot's click, the action buttons close here and the coin icon returns
                // if a reward is still waiting.
                if (canCoin)
                {
                    Coin.gameObject.SetActive(true);
                }
                buildBtn.gameObject.SetActive(false);
                cutDownCoin.gameObject.SetActive(false);
                visitBtn.gameObject.SetActive(false);
            }
        }).AddTo(this);

        // Runs on every clock tick. Example: completed 100 s ago gives remainSeconds 80, which is
        // shown as text; at 180 s or more the reward becomes collectable.
        GameTime.GameClock.NowTimeListening.Subscribe(value =>
        {
            if (GameDataMgr.Complex.Data.mDic_BuildingInfo[LevelIndex].IsCompleted) //是否处于奖励状态
            {
                DateTime mTime = GameDataMgr.Complex.Data.mDic_BuildingInfo[LevelIndex].buildCompletesTime;
                double mTotalSeconds = (value - mTime).TotalSeconds;

                int remainSeconds = (int)(mRewardTime - mTotalSeconds);
                if (remainSeconds > 0)
                {
                    cutDownCoin.GetComponentInChildren<Text>(true).text = remainSeconds.Second_TransFrom_Math(2);
                }
                else
                {
                    // canCoin stays true until the house click clears it, so the coin icon stays
                    // visible on later ticks.
                    canCoin = true;
                    cutDownCoin.gameObject.SetActive(false);
                    Coin.gameObject.SetActive(true);
                }
            }
        }).AddTo(this);
    }
    /// <summary>
    /// Hides only the buildable marker; the other state objects keep their current visibility.
    /// </summary>
    public void Exit()
    {
        canBuild.gameObject.SetActive(false);
    }
    public void InitNmae()
    {
        nameText.text = Singlton<GetDataMgr>.Instance.BuildName(LevelIndex);
        // Pads single-digit indices with a zero: level 5 loads "UIMap/fblt_vfta_05", level 12
        // loads "UIMap/fblt_vfta_12".
        BuildPro.sprite = Resources.Load<Sprite>("UIMap/fblt_vfta_" + (LevelIndex > 9 ? LevelIndex.ToString() : "0" + LevelIndex));
        BuildPro.SetNativeSize();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void RefreshSelf()
    {
        // AddTo disposes the timer if this object is destroyed before the 0.2 s delay ends.
        Observable.Timer(TimeSpan.FromSeconds(DelayRefreshTime)).Subscribe(_ =>
        {
            BuildPro.fillAmount = Singlton<GameBuildingMgr>.Instance.BuildingSchduleInfo(LevelIndex);
        }).AddTo(this);
    }

}
