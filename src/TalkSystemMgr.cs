/*
 * Drives random speech bubbles over registered workers. Every 5 seconds the constructor's timer
 * may take a random worker out of the running list. It shows a pooled bubble with a line from
 * GetTalkDir and a random face, then after 10 seconds hides the bubble, returns it to the pool and
 * puts the worker back. Workers must be registered through AddWorker before they can talk.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;

public class TalkSystemMgr
{
    private static TalkSystemMgr mInstance;
    public static TalkSystemMgr Instance { get {
            if (mInstance == null)
            {
                mInstance = new TalkSystemMgr();
            }
            return mInstance;
        } }

    /// <summary>
    /// Parent for every bubble instance, found once at construction under "UICanvas".
    /// </summary>
    Transform TalkCanvas;

    static string mWorkerCanasResPath = "MapModule/Scense/UI_TalkFrame";



    /// <summary>
    /// 对话语句集合
    /// </summary>
    public class TalkDirLibrary
    {
        /// <summary>
        /// Built on first access to List_Dir.
        /// </summary>
        static List<string> mList;

        /// <summary>
        /// Holds the last 5 lines returned, oldest first, so that GetDir does not repeat them.
        /// </summary>
        static List<string> hadShowDir = new List<string>(5);

        public static List<string> List_Dir
        {
            get
            {
                if (mList == null)
                {
                    InitList();
                }

                return mList;
            }
        }

        static void InitList()
        {
            mList = new List<string>(100);
            AddDir("本人在工地一线做管理，\n负责调动一些——砖！");
            AddDir("你问我为什么天天去大保健？\n我每天在每日奖励里领钱阿，\n想不去都没办法。");
            AddDir("读书不努力，工地做兄弟\n");
            AddDir("再等一会，\n我的在线领取\n马上就可以打卡下班了。\n到时候发工资请你去高级SPA~");
            AddDir("包工头又在“打卡提现”发任务了，\n我们快点去完成，\n有钱拿！");
            AddDir("我喜欢不劳而获，\n可不劳而获不喜欢我！\n盖完这个房子就可以发钱了。");
            AddDir("今天的砖格外烫手，\n红包拿的也格外香。");

            AddDir("嫌我搬砖速度慢，\n你可以请超人来帮助啊！");
            AddDir("听说一个大哥搬砖日赚100，\n羡慕啊！");
            AddDir("咦，天上有钱在飞，\n点他，点他！");
            AddDir("升级收益给我加点工资，\n大恩不言谢。");
            AddDir("升级工人\n给咱多来点兄弟一起搬砖啊！");
            AddDir("升级速度可以让我工作更快。\n");

            AddDir("点击屏幕空白区域，\n可以加速，别愣着，快点！");
            AddDir("赶紧建完楼拿分红咯，\n美滋滋。");
            AddDir("工地三大喜事:\n停电，下雨，来美女\n，一个都没碰着~");
            AddDir("万丈高楼平地起，\n我是真的了不起。");

            AddDir("弟兄们赶紧搬，\n马上又可以领红包了。");
            AddDir("左上角等级够了记得升级，\n可以获得大量金币。");
            AddDir("请叫我\n“长方体固体定向移动工程师”！");
            AddDir("每天签到\n都可以领大量红包哦！");

            AddDir("弟兄们赶紧搬，\n马上又可以领红包了。");
            AddDir("每天签到\n都可以领大量红包哦~");
            AddDir("下方红包进度满时\n就会发工资了。");
            AddDir("广告看的越多，\n奖励越大。");

            AddDir("看点小广告，\n红包拿到手软。");
            AddDir("挂机也能拿红包，\n太良心拉！");
            AddDir("老板，\n求红包，求大红包！！！");
            AddDir("包工头，\n我好像有点便秘，\n想请个假行不行？｡");
            AddDir("观看视频可加速提现哦~\n");
            AddDir("我爱搬砖，\n搬砖使我快乐。");
            AddDir("提现直接到微信，\n秒到账。");
        }

        static void AddDir(string mDir)
        {
            mList.Add(mDir);
        }

        /// <summary>
        /// Draws a random line and calls itself again until the line is not among the last five.
        /// Example: after A, B, C, D and E, a new line F evicts A, so A can be picked again.
        /// </summary>
        public static string GetDir()
        {
            string mDir = List_Dir[UnityEngine.Random.Range(0, List_Dir.Count)];

            if (hadShowDir.Contains(mDir))
            {
                mDir = GetDir();
            }
            else
            {
                if (hadShowDir.Count == 5)
                {
                    hadShowDir.RemoveAt(0);
                }
                hadShowDir.Add(mDir);
            }

            return mDir;
        }
    }



    /// <summary>
    /// Closed for 30 seconds after the flying-money line is used, so that line is not shown again
    /// during that time.
    /// </summary>
    bool mIsCanShowAirbubbleDir = true;

    public TalkSystemMgr()
    {
        TalkCanvas = GameObject.Find("UICanvas").transform.Find("TalkCanvas");
        Observable.Interval(TimeSpan.FromSeconds(5)).Subscribe(_ =>
        {
            // Range(0, 100) returns 0 to 99, so 49 of 100 ticks go on to try to show a bubble.
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                // The chosen worker is removed from RunningWorker, so it cannot get a second
                // bubble while the first is up. AddWorker returns it after the bubble hides.
                Transform mWorker = GetRandomWorker();
                if (mWorker != null)
                {
                    WorldCanvasLookforCamera mLookfor = ShowTalk(mWorker, GetTalkDir());
                    Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(_1 =>
                    {
                        mLookfor.Hide(()=> {
                            RecycleObj(mLookfor.gameObject);
                            AddWorker(mWorker);
                        });
                    });
                }
            }
        });

        InitFaceSprite();
    }

    /// <summary>
    /// Takes a bubble from the pool, adds WorldCanvasLookforCamera if the bubble lacks it, and
    /// points it at the main camera and the followed object before filling in the text and face.
    /// </summary>
    public WorldCanvasLookforCamera ShowTalk(Transform follwObj,string dir)
    {
        GameObject mTalkObj = GetWorkerCanvas;
        WorldCanvasLookforCamera mWorldCanvas = mTalkObj.GetComponent<WorldCanvasLookforCamera>();
        if (mWorldCanvas == null)
        {
            mWorldCanvas = mTalkObj.AddComponent<WorldCanvasLookforCamera>();
        }
        mWorldCanvas.SetInfo(Camera.main.transform, follwObj);
        mWorldCanvas.SetDir(dir, GetRandomFaceSprite());
        mWorldCanvas.Show();

        return mWorldCanvas;
    }

    public string GetTalkDir()
    {
        string mDir = null;
        // The fixed flying-money line takes priority only while a red bubble is showing and the
        // 30-second cooldown is open. Otherwise a library line is used.
        if (Singlton<AirBubbleControl>.Instance.IsHaveRedShowing && mIsCanShowAirbubbleDir)
        {
            mDir = "咦，天上有钱在飞，\n点他，点他！Σ(ﾟдﾟ;)";
            mIsCanShowAirbubbleDir = false;
            Observable.Timer(TimeSpan.FromSeconds(30)).Subscribe(_ =>
            {
                mIsCanShowAirbubbleDir = true;
            });
        }
        else
        {
            mDir = TalkDirLibrary.GetDir();
        }

        return mDir;
    }


    /// <summary>
    /// Each access instantiates a new bubble under TalkCanvas without keeping world position.
    /// </summary>
    public GameObject CreatWorkerCanvas
    {
        get
        {
            return GameObject.Instantiate(Resources.Load<GameObject>(mWorkerCanasResPath), TalkCanvas, false);
        }
    }

    List<GameObject> mWorkerCanvasPool = new List<GameObject>(10);
    /// <summary>
    /// Reuses the oldest pooled bubble and reactivates it. It creates a new one only when the pool
    /// is empty.
    /// </summary>
    public GameObject GetWorkerCanvas
    {
        get
        {
            if (mWorkerCanvasPool.Count == 0)
            {
                return CreatWorkerCanvas;
            }
            else
            {
                GameObject mObj = mWorkerCanvasPool[0];
                mWorkerCanvasPool.RemoveAt(0);
                // A pooled bubble whose object has been destroyed compares equal to null, so the
                // next pooled bubble is taken instead.
                if (mObj == null)
                {
                    mObj = GetWorkerCanvas;
                }
                mObj.SetActive(true);
                return mObj;
            }
        }
    }

    /// <summary>
    /// A bubble already in the pool is ignored, so it cannot be handed out twice.
    /// </summary>
    public void RecycleObj(GameObject mObj)
    {
        if (mWorkerCanvasPool.Contains(mObj))
        {
            return;
        }
        mWorkerCanvasPool.Add(mObj);
        mObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Workers eligible to talk. Add and Remove both ignore duplicates and entries that are
    /// missing.
    /// </summary>
    List<Transform> RunningWorker = new List<Transform>(20);
    public void AddWorker(Transform mtrans)
    {
        if (RunningWorker.Contains(mtrans))
        {
            return;
        }
        RunningWorker.Add(mtrans);
    }
    public void RemoveWorker(Transform mtra)
    {
        if (!RunningWorker.Contains(mtra))
        {
            return;
        }
        RunningWorker.Remove(mtra);
    }


    /// <summary>
    /// Returns null when no worker is registered.
    /// </summary>
    public Transform GetRandomWorker()
    {
        if (RunningWorker.Count == 0)
        {
            return null;
        }

        Transform mWORKER = RunningWorker[UnityEngine.Random.Range(0, RunningWorker.Count)];

        RunningWorker.Remove(mWORKER);

        return mWORKER;
    }


    List<Sprite> mList_faceSprites = new List<Sprite>(5);

    /// <summary>
    /// Loads five face sprites from Resources. GetRandomFaceSprite picks among them uniformly.
    /// </summary>
    public void InitFaceSprite()
    {
        mList_faceSprites.Add(Resources.Load<Sprite>("FaceIcon/Fail5"));
        mList_faceSprites.Add(Resources.Load<Sprite>("FaceIcon/Fail6"));
        mList_faceSprites.Add(Resources.Load<Sprite>("FaceIcon/Fail7"));
        mList_faceSprites.Add(Resources.Load<Sprite>("FaceIcon/Fail8"));
        mList_faceSprites.Add(Resources.Load<Sprite>("FaceIcon/Fail9"));
    }

    public Sprite GetRandomFaceSprite()
    {
        int index = UnityEngine.Random.Range(0,mList_faceSprites.Count);

        return mList_faceSprites[index];
    }
}
