/*
 * Fetches per-key interstitial settings from the ad backend and decides whether an interstitial
 * may play. Creating the singleton starts a one-second ticker that requests one InitKeyInfo key
 * per tick, parses each reply into a start level and a play interval, and stores it;
 * IsCouldPlayInit then reads and updates that entry. The constructor also shows a random
 * interstitial whenever Space is pressed.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using System;

public class InitKeyMgr
{
    private static InitKeyMgr mInstance;

    public static InitKeyMgr Instance
    {
        get { if (mInstance == null) { mInstance = new InitKeyMgr(); } return mInstance; }
    }

    private string[] mInitkeys;
    public void Init()
    {

    }

    //激活值，播放值
    private Dictionary<string, InitSwitchInfo> mDic_InitSwithInfo = new Dictionary<string, InitSwitchInfo>();

    public InitKeyMgr()
    {
        mInitkeys = InitKeyInfo.mInitkeys;

        SenderDataToServer();
        Observable.EveryUpdate().Subscribe(_ => {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                string id = mInitkeys[UnityEngine.Random.Range(0, mInitkeys.Length)];
                GameAdControl.Instance.ShowIntAd(id);
            }
        });


    }

    private void SenderDataToServer()
    {
        int index = 0;
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(_ => {
            // After the last key the ticker keeps firing but does nothing; index lives in the
            // closure, so each tick requests one key.
            if (index >= mInitkeys.Length)
            {
                return;
            }
            String key = mInitkeys[index];
            index++;
            GameAdControl.Instance.GetInitADSwithInfo(key, (message) =>
            {
                try
                {
                    // Reads the first character as the start level and the third as the interval,
                    // e.g. "3_2" gives LV 3 and playDis 2; replies shorter than three characters
                    // throw and land in the catch.
                    int lv = message.Substring(0, 1).TryParseInt();
                    int dis = message.Substring(2, 1).TryParseInt();
                    IDebug.LogError(string.Format("插页id:{0}---开启关卡:{1}---播放间隔:{2}", key, lv, dis));

                    mDic_InitSwithInfo.AddData(key, new InitSwitchInfo() { LV = lv, playDis = dis, Requests = dis });

                }
                catch (Exception)
                {
                    IDebug.LogError(key + "获取后台数据异常");
                }

            });

        });
    }

    //播不播
    public bool IsCouldPlayInit(string initKey, int playingLv)
    {
        bool result = false;
        InitSwitchInfo Activate_Play = mDic_InitSwithInfo.TryGet(initKey);

        // Keys with no stored entry, including ones whose reply failed to parse or has not arrived
        // yet, always play.
        if (Activate_Play == null) { return true; }//后台暂未配置这个id信息

        if (Activate_Play.LV > playingLv)//达到当前播放此插屏的关卡没有
        {
            result = false;
        }
        else
        {// lv到了
            // Requests starts at playDis, so with playDis 3 the calls return true, false, false,
            // true and so on; a playDis of 1 or less plays every time.
            if (Activate_Play.Requests >= Activate_Play.playDis)
            {
                Activate_Play.Requests = 1;
                mDic_InitSwithInfo[initKey] = Activate_Play;
                result = true;
            }
            else
            {
                Activate_Play.Requests++;
                mDic_InitSwithInfo[initKey] = Activate_Play;
                result = false;
            }

        }
        return result;
    }
    public class InitSwitchInfo
    {
        public int LV;
        public int playDis;
        public int Requests;
    }
}
