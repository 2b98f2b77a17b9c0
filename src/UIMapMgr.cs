/*
 * Lazily created singleton holding map selection indices and handling a switch to another building
 * level. SkipScense looks up the level's BuildingInfo; a missing entry counts as not completed. A
 * completed level is previewed directly if it is already shown. Otherwise it loads through the
 * CleanScense scene and an async level load before reopening the preview. An unfinished level is
 * handed to MainGame.MakingUpdate and the clean-scene entry.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMapMgr
{
    private static UIMapMgr mInstance;

    public static UIMapMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new UIMapMgr();
            }
            return mInstance;
        }
    }

    public ReactiveProperty<int> MakeIndex = new ReactiveProperty<int>();

    public ReactiveProperty<int> ClickIndex = new ReactiveProperty<int>();


    public UIMapMgr()
    {
    }

    public void AddCountDown(int index)
    {

    }

    public void InitCountDown()
    {
    }

    public void SaveLastScend()
    {
        // Records the current game-clock time as the exit time in saved data.
        GameDataMgr.Simple.Data.ExitGameTime = GameTime.GameClock.NowTime;
    }

    public void Init()
    {
        IDebug.Log("InitMap");
    }

    /// <summary>
    /// 跳转场景
    /// </summary>
    /// <param name="scenseLevel">场景关卡</param>
    public void SkipScense(int scenseLevel)
    {
        BuildingInfo data = GameDataMgr.Complex.Data.mDic_BuildingInfo.TryGet(scenseLevel);
        if (data == null)
        {
            // Placeholder entry marked not completed, so unknown levels take the build path below.
            data = new BuildingInfo(scenseLevel, false, 0);
        }

        if (data.IsCompleted)
        {
            if (MainGame.Instance.ShowingLevel == scenseLevel)
            {
                UIPanelManager.Instance.PushPanel(PanelType.ScensePreviewPanel);
                return;
            }

            // The loading panel is pushed before the scene change and popped only in the success
            // callback, so a failed load leaves it in place.
            UIPanelManager.Instance.PushPanel(PanelType.LoadScensePanel);
            SceneManager.LoadScene("CleanScense");

            // The half-second wait lets CleanScense finish loading, since LoadScene completes on a
            // later frame.
            Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
            {
                MainGame.Instance.LoadScenseAsyn(scenseLevel, isLoadSucc =>
                {
                    if (isLoadSucc)
                    {
                        MainGame.Instance.NeedStopLogic();
                        // A further one-second delay comes before the pile reset, building reload
                        // and panel swap, which run in that order.
                        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_1 =>
                        {
                            //重置砖块堆
                            BrickPileMgr.Instance.HideAllBrickPile();
                            //重新加载建筑
                            GameBuildingMgr.Instance.LoadBuilding(scenseLevel);
                            //重新隐藏上一个界面
                            UIPanelManager.Instance.PopPanel();
                            //重新开启盖房预览界面
                            UIPanelManager.Instance.PushPanel(PanelType.ScensePreviewPanel);
                        });
                    }
                });
            });

            return;
        }

        // Unfinished level: building progress is switched to it before the current panel closes
        // and the clean scene is entered.
        MainGame.Instance.MakingUpdate(scenseLevel);
        // 退出当前界面
        UIPanelManager.Instance.PopPanel();
        // 加载洁净场景
        MainGame.Instance.EnterCleanScense();
    }
}
