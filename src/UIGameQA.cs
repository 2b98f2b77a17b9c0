/*
 * Debug panel that builds one button per cheat at startup. The cheats cover cash, coins, video
 * counts, game level, ornaments, bricks carried per trip, worker speed, a level jump and online
 * time. MAwake registers each entry through AddNew, which fills the first row using the Item
 * template itself and clones Item for every later row. Pressing a row first pops the panel, then
 * runs the cheat.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIGameQA : BasePanel
{
    public Transform Item;
    public Button CloseBtn;

    /// <summary>
    /// Stays false until the first AddNew call has used Item directly, so the template becomes the
    /// first row instead of staying blank.
    /// </summary>
    private bool mIsUseItem;
    protected override void MAwake()
    {
        base.MAwake();
        AddNew("增加游戏现金+10元", () =>
        {
            Singlton<MainGame>.Instance.UpdateGameRmb(10f);
        });
        AddNew("增加游戏现金+100元", () =>
        {
            Singlton<MainGame>.Instance.UpdateGameRmb(100f);
        });
        AddNew("增加游戏金币+1000000", () =>
        {
            // Adds Math.Pow(10, 10) coins, cast to float.
            Singlton<MainGame>.Instance.AddGameCoin((float)Math.Pow(10, 10));
        });
        AddNew("增加视频次数+1", () =>
        {
            Singlton<MainGame>.Instance.AddVideos(1);
        });
        AddNew("增加视频次数+10", () =>
        {
            Singlton<MainGame>.Instance.AddVideos(10);
        });
        AddNew("增加游戏等级+1", () =>
        {
            Singlton<MainGame>.Instance.UpdateGameLv(GameDataMgr.Simple.Data.GameLevel + 1);
        });
        AddNew("增加游戏等级+10", () =>
        {
            Singlton<MainGame>.Instance.UpdateGameLv(GameDataMgr.Simple.Data.GameLevel + 10);
        });
        AddNew("增加获得装饰物+1", () =>
        {
            Singlton<MainGame>.Instance.AddOrnament(1);
        });
        AddNew("增加获得装饰物+10", () =>
        {
            Singlton<MainGame>.Instance.AddOrnament(10);
        });
        AddNew("切换拿砖数量+1", () =>
        {
            Singlton<MainGame>.Instance.UpdateWorkerOnceMoveBricks(1);
        });
        AddNew("切换拿砖数量+2", () =>
        {
            Singlton<MainGame>.Instance.UpdateWorkerOnceMoveBricks(2);
        });
        AddNew("切换拿砖数量+3", () =>
        {
            Singlton<MainGame>.Instance.UpdateWorkerOnceMoveBricks(3);
        });
        AddNew("切换拿砖数量+4", () =>
        {
            Singlton<MainGame>.Instance.UpdateWorkerOnceMoveBricks(4);
        });
        AddNew("直接完成当前关卡", () =>
        {
            // Records the last brick index, brickMax - 1, for the level being built; with 500
            // bricks, this logs index 499.
            int buildIndex = GameDataMgr.Simple.MakingLevel;
            int brickMax = MapDataGet.GetData(GameDataMgr.Simple.MakingLevel).BrickCounts;
            Singlton<GameBuildingMgr>.Instance.LogBuildingBrickIndex(buildIndex, brickMax - 1);
        });

        AddNew("工人移速增加100级", () =>
        {
            Singlton<MainGame>.Instance.UpdateWokerSpeedLv(100);
            GameDataMgr.Simple.SaveData();
        });
        AddNew("工人移速设置为10级级", () =>
        {
            int nowLv = GameDataMgr.Simple.Data.SpeedLevel;
            // mLv is nowLv - 10, and it is passed negated, so the level lands on 10. For example,
            // 50 passes -40 and 1 passes 9.
            int mLv = nowLv - 10;
            Singlton<MainGame>.Instance.UpdateWokerSpeedLv(-mLv);
            GameDataMgr.Simple.SaveData();
        });
        AddNew("跳转第7关,人数100人",() =>
        {
            // Switches the building level to 7, sets the worker count to 100 and re-enters the
            // clean scene.
            Singlton<MainGame>.Instance.MakingUpdate(7);
            //工人人数
            GameDataMgr.Simple.Data.HaveWorkers = 100;
            Singlton<MainGame>.Instance.EnterCleanScense();
        });
        AddNew("在线时长+1h",()=> {
            // Adds 3600 seconds to the day's online time, then saves it.
            OnLineGetRmbMgr.Instance.mData.LastDayRunAllSeconds += 3600;
            OnLineGetRmbMgr.Instance.SaveData();
        });


        CloseBtn.ButtonAddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
    }
    private void AddNew(string dir, Action mA)
    {
        GameQAItem go = null;
        if (mIsUseItem == false)
        {
            go = Item.GetComponent<GameQAItem>();
            mIsUseItem = true;
        }
        else
        {
            go = Item.Clone().GetComponent<GameQAItem>();
        }
        go.Dir.text = dir;
        // If the action is null, the button does nothing, and does not even close the panel.
        go.Btn.ButtonAddListener(() =>
        {
            if (mA != null)
            {
                UIPanelManager.Instance.PopPanel();
                mA();
            }
        });
    }
}    
