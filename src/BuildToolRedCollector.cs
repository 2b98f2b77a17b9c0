/*
 * Counts the red packets earned from build progress and runs the flow for opening one. The earned
 * count is recomputed from the lock level and debris rather than taken from the save, while the
 * opened count persists through SaveGame under the given key; their difference is what remains.
 * Opening shows a RedpanelV2 whose second view, reached through a rewarded ad, credits the reward,
 * saves and calls the refresh callback with true.
 */
using System;
using BayatGames.SaveGamePro;
using UnityEngine;
using UnityEngine.UI;

public class BuildToolRedCollector
{
    public class Data
    {
        public int CollectReds;
        public int OpenedReds;
    }

    string mLocalkey;
    Button mOpenBtn;
    Action<bool> mSenderUIToRefresh;
    Data mData;

    public int GetRemainReds
    {
        get
        {
            return mData.CollectReds - mData.OpenedReds;  
        }
    }


    public BuildToolRedCollector(string key, Button openBtn, Action<bool> isRefreshUI)
    {
        mLocalkey = key;
        mOpenBtn = openBtn;
        mSenderUIToRefresh = isRefreshUI;
        mData = SaveGame.Load<Data>(mLocalkey);
        if (mData == null)
        {
            mData = new Data();
        }

        // The saved earned count is replaced by a fresh count, so it follows progress made since
        // the last save; only OpenedReds carries over from disk.
        mData.CollectReds = CountCollectReds();

        if (mOpenBtn != null)
        {
            mOpenBtn.ButtonAddListener(() =>
            {
                OpenRed();
            });
        }
    }

    /// <summary>
    /// 计算红包个数
    /// </summary>
    /// <returns></returns>
    int CountCollectReds()
    {
        // Every lower tier counts its full four packets, plus the partial count of the current
        // tier; e.g. lockNum 2 with half that tier's target debris gives 4 + 2 = 6.
        int count = 0;
        int lockLevel = GameDataMgr.Simple.Data.lockNum;//当前工厂等级
        if (lockLevel < 2)//第一级
        {
            count = GetReds(1);//搜集到的红包数量
        }
        else if (lockLevel < 3)//第二级
        {
            count = 4 + GetReds(2);
        }
        else//第三级
        {
            count = 8 + GetReds(3);
        }
        return count;
    }


    int GetReds(int nowLockIndex)
    {
        int count = 0;
        int nowDebris = GameDataMgr.Simple.Data.nowDebris;//当前碎片
        int targetDebris = BuildToolPanel.targetDebrisNum[nowLockIndex];//第几级锁
        // One packet per strict crossing of 20, 40, 60 and 80 percent of the target, so 0 to 4;
        // e.g. target 100 and 40 debris gives 1, since 40 is not above 40.
        if (nowDebris > (targetDebris*0.2f))
        {
            count++;
        }
        if (nowDebris > (targetDebris * 0.4f))
        {
            count++;
        }  
        if (nowDebris > (targetDebris * 0.6f))
        {
            count++;
        }
        if (nowDebris > (targetDebris * 0.8f))
        {
            count++;
        }
        // Each call sends one analytics event per reached threshold, labelled 1 to count, so every
        // recount reports them again.
        for (int i = 0; i < count; i++)
        {
           UmengDisMgr.Instance.CountOnNumber("toolhb_achieve",(i+1).ToString());
        }
        return count;
    }


    public bool UpdateNowBuildDebris()
    {
        int lastTimeCollectReds = mData.CollectReds;
        int nowCollectReds = CountCollectReds();
        // Returns true only when the count changed; the new value is kept in memory and is written
        // to disk only when a packet is opened.
        if (lastTimeCollectReds != nowCollectReds)
        {
            mData.CollectReds = nowCollectReds;
            return true;
        }
        return false;
    }

    public void OpenRed()
    {
        Debug.Log("打开红包");  
        // The reward is fixed when the panel opens and is captured by the callback below.
        float mrewadValue = Singlton<MainGame>.Instance.GetGameRedRmb(Singlton<MainGame>.Instance.HaveRmb.Value);
        RedpanelV2.Data redData = new RedpanelV2.Data(RedpanelV2.PanelShowType.One, RedpanelV2.TwoPanelBtnShowType.BtnInfo0, mrewadValue,
        (RedpanelV2 mPanel, RedpanelV2.PanelClickBtn clickBtn) => 
        {
            switch (clickBtn)
            {
                case RedpanelV2.PanelClickBtn.One_CloseBtn:
                    UIPanelManager.Instance.PopPanel();
                    break;
                case RedpanelV2.PanelClickBtn.One_OpenBtn:
                    // The ad callback switches the panel to its second view; closing the first
                    // view grants nothing.
                    GameAdControl.Instance.ShowRwAd("tool_hb_video",() =>
                    {
                        mPanel.OnePanelIsShow(false);
                        mPanel.TwoPanelIsShow(true, true);
                    });
                    break;
                case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                // Both second-view buttons grant the reward, count one more opened packet and save
                // it before notifying the UI.
                case RedpanelV2.PanelClickBtn.Two_GetBtn:
                    UIPanelManager.Instance.PopPanel();
                    Singlton<MainGame>.Instance.UpdateGameRmb(mrewadValue);
                    mData.OpenedReds += 1;
                    SaveGame.Save<Data>(mLocalkey, mData);
                    if (mSenderUIToRefresh != null)
                    {
                        mSenderUIToRefresh(true);
                    }
                    UmengDisMgr.Instance.CountOnNumber("toolhb_get"); 
                    break;

            }
        });

        UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, redData);
    }


}
