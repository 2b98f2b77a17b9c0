using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UniRx;

/// <summary>
/// Screen stack keyed by enum T. Each panel is loaded once from Resources, cached in mDic_Stack and
/// shown last-in-first-out. Every push also adds one entry to UIStackExit, so a back click pops the
/// matching panel.
/// </summary>
public class UIStackMgr<T>  {

    Transform mCanvas;
    UIStackMgr<T> mInstance;

    public Dictionary<T, UIStackBasePanel> mDic_Stack = new Dictionary<T, UIStackBasePanel>();
    public Dictionary<T, string> mDic_panelPath = new Dictionary<T, string>();

    Stack<UIStackBasePanel> mStack = new Stack<UIStackBasePanel>();

    /// <summary>
    /// UI管理器初始化
    /// </summary>
    /// <param name="canvas">界面父节点</param>
    /// <param name="pathJson">UI预制体路径(json)</param>
    public UIStackMgr(Transform canvas ,string pathJson)
    {
        // mInstance is always this. The back-click lambdas capture it so they call Pop on this
        // manager.
        mInstance = this;
        IDebug.Log("UIStackMgr:\n"+pathJson);
        //生成UI...
        mCanvas = canvas;
        // Expects a JSON array of {Type, Path}. A Type that is not a name in T makes Enum.Parse
        // throw, and a repeated Type makes Add throw, so the constructor fails on either.
        var jsonD = (JsonMapper.ToObject<List<JsonAttribute>>(pathJson));
        foreach (var item in jsonD)
        {
            var t = (T)System.Enum.Parse(typeof(T), item.Type);
            mDic_panelPath.Add(t, item.Path);
        }

        foreach (var item in mDic_panelPath)
        {
            IDebug.Log(item.Key + ":" + item.Value);
        }
    }

    /// <summary>
    /// 入栈
    /// 如果UI的字典里面含有此UI界面，直接展示出来；
    /// 如果字典中不存在，则按路径加载；
    /// </summary>
    /// <param name="t">UI类型</param>
    public void Push(T t, bool isShowLastPanel = false, Action<bool> isFristPanel = null)
    {
        // Reports whether the stack was empty before this push, that is, whether t becomes the
        // bottom panel.
        if (isFristPanel != null)
        {
            if (mStack.Count == 0)
                isFristPanel(true);
            else
                isFristPanel(false);
        }

        //如果堆栈为空，
        if (mStack.Count == 0)
        {
            // t must be listed in the path JSON, because GetPanel returns null otherwise.
            var _p = GetPanel(t);
            mStack.Push(_p);
            _p.Enter();
            // Draws the entered panel above its siblings under the canvas.
            _p.transform.SetAsLastSibling();

            //加入点击事件
            UIStackExit.AddDicPop(() => {
                mInstance.Pop();
            });
            return;
        }

        //如果已经存在界面 关闭
        mStack.Peek().Pause(isShowLastPanel);
        UIStackBasePanel uiStack_ClickExit = null;

        // A cached panel is reused instead of being instantiated again.
        mDic_Stack.TryGetValue(t, out uiStack_ClickExit);
        if (uiStack_ClickExit != null)
        {
            mStack.Push(uiStack_ClickExit);
            uiStack_ClickExit.Enter();
            uiStack_ClickExit.transform.SetAsLastSibling();

            //加入点击事件
            UIStackExit.AddDicPop(() => {
                mInstance.Pop();
            });
            return;
        }

        var _p_ = GetPanel(t);
        mStack.Push(_p_);
        _p_.Enter();
        _p_.transform.SetAsLastSibling();

        //加入点击事件
        UIStackExit.AddDicPop(() => {
            mInstance.Pop();
        });
    }

    /// <summary>
    /// Same flow as Push, but returns the transform of the entered panel.
    /// </summary>
    public Transform Push_R(T t, bool isShowLastPanel = false, Action<bool> isFristPanel = null)
    {
        if (isFristPanel != null)
        {
            if (mStack.Count == 0)
                isFristPanel(true);
            else
                isFristPanel(false);
        }

        //如果堆栈为空，
        if (mStack.Count == 0)
        {
            var _p = GetPanel(t);
            mStack.Push(_p);
            _p.Enter();
            _p.transform.SetAsLastSibling();

            //加入点击事件
            UIStackExit.AddDicPop(() => {
                mInstance.Pop();
            });

            return _p.transform;
        }

        //如果已经存在界面 关闭
        mStack.Peek().Pause(isShowLastPanel);
        UIStackBasePanel _p__2 = null;
        mDic_Stack.TryGetValue(t, out _p__2);
        if (_p__2 != null)
        {
            mStack.Push(_p__2);
            _p__2.Enter();
            _p__2.transform.SetAsLastSibling();

            //加入点击事件
            UIStackExit.AddDicPop(() => {
                mInstance.Pop();
            });
            return _p__2.transform;
        }

        var _p_ = GetPanel(t);
        mStack.Push(_p_);
        _p_.Enter();
        _p_.transform.SetAsLastSibling();

        //加入点击事件
        UIStackExit.AddDicPop(() => {
            mInstance.Pop();
        });
        return _p_.transform;
    }
    /// <summary>
    /// 出栈
    /// </summary>
    public void Pop(Action<bool> isFristPanel = null)
    {
        // Popping an empty stack only logs and leaves UIStackExit untouched.
        if (mStack.Count == 0)
        {
            IDebug.Log("该模块已经全部出栈,请检查逻辑....");
            return;
        }
        mStack.Pop().Exit();
        // Drops the newest back-click entry, so the number of entries stays in step with the
        // number of pushes.
        UIStackExit.RemovePop();

        if (mStack.Count > 0)
        {
            mStack.Peek().ReSume();
        }

        // Unlike Push, this reports whether the stack is empty after the pop.
        if (isFristPanel != null)
            isFristPanel(mStack.Count == 0);
    }


    /// <summary>
    /// 得到panel 从当前缓存取，如果没有则read加载再缓存..
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    UIStackBasePanel GetPanel(T t)
    {
        // A panel is instantiated at most once per type and is then served from the cache.
        UIStackBasePanel _p = null;
        mDic_Stack.TryGetValue(t, out _p);
        if (_p != null)
        {
            return _p;
        }

        string _path = null;
        mDic_panelPath.TryGetValue(t, out _path);
        if (_path != null)
        {
            // The path is relative to a Resources folder and has no extension. The instance is
            // parented to mCanvas.
            var g = MonoBehaviour.Instantiate(Resources.Load<GameObject>(_path), mCanvas);
            var x = g.GetComponent<UIStackBasePanel>();
            // A prefab without a UIStackBasePanel gets a plain one added, so every cached entry
            // has the component.
            if (x == null)
            {
                x = g.AddComponent<UIStackBasePanel>();
            }
            mDic_Stack.Add(t, x);
            return x;
        }
        IDebug.LogWarning("路径为空,请检查...");
        return null;
    }



    /// <summary>
    /// json解析
    /// type:ID
    /// path:路径
    /// </summary>
    public class JsonAttribute
    {
        public string Type;
        public string Path;
    }
}

/// <summary>
/// Global back-click registry. Each new key is the current maximum plus 1, so the highest key is
/// always the newest entry. Keys {1,2,3} give 4 next, and an empty map gives 1.
/// </summary>
public class UIStackExit
{
    public static Dictionary<int, Action> mDic_pop = new Dictionary<int, Action>();

    public static void AddDicPop(Action maction)
    {
        int _index = 0;
        foreach (var item in mDic_pop)
        {
            if (item.Key > _index)
                _index = item.Key;
        }
        mDic_pop.Add(_index + 1, maction);
    }

    /// <summary>
    /// Removes the highest key. On an empty map _index stays 0, and Remove(0) does nothing.
    /// </summary>
    public static void RemovePop()
    {
        int _index = 0;
        foreach (var item in mDic_pop)
        {
            if (item.Key > _index)
                _index = item.Key;
        }
        mDic_pop.Remove(_index);
    }

    /// <summary>
    /// Invokes the newest entry; its Pop removes that entry. An empty map does nothing.
    /// </summary>
    public static void ClickPop()
    {
        int _index = 0;
        foreach (var item in mDic_pop)
        {
            if (item.Key > _index)
                _index = item.Key;
        }

        Action _mAction;
        mDic_pop.TryGetValue(_index, out _mAction);
        if (_mAction != null)
        {
            _mAction();
        }
    }
}
/// <summary>
/// Static facade over WeXin.WeChatContral.Instance. Each method forwards one call.
/// </summary>
public static class WechatInfo
{

    public static bool IsRunWechatCall { get; set; }


    /// <summary>
    /// 初始化
    /// </summary>
    public static void InitWecaht()
    {
        WeXin.WeChatContral.Instance.Init();
    }

    /// <summary>
    /// 匿名登录
    /// </summary>
    /// <param name="callback"></param>
    public static void AnonymousLogin(Action<bool> callback = null)
    {
        WeXin.WeChatContral.Instance.AnonymousLogin(callback);
    }

    /// <summary>
    /// 微信登录
    /// </summary>
    /// <param name="callback"></param>
    public static void Login(Action<bool> callback = null)
    {
        WeXin.WeChatContral.Instance.Login(callback);
    }

    public static ReactiveProperty<string> UserName = new ReactiveProperty<string>();
    public static ReactiveProperty<string> UserUrl = new ReactiveProperty<string>();
    public static ReactiveProperty<string> UserID = new ReactiveProperty<string>();
    public static ReactiveProperty<Sprite> UserUrl_sprite = new ReactiveProperty<Sprite>();
    public static ReactiveProperty<int> User_ConverCoin = new ReactiveProperty<int>();


    /// <summary>
    /// 微信是否已经登录
    /// </summary>
    public static ReactiveProperty<bool> mWexinIsLogin = new ReactiveProperty<bool>(false);

    public static ReactiveProperty<string> mWithdrawHistoryData = new ReactiveProperty<string>();

    /// <summary>
    /// 请求提现历史记录
    /// </summary>
    public static void TixianHisotry()
    {

        var mPanel = Singlton<WithdrawPanel_Data>.Instance;

        // Each history entry with count > 0 is treated as a paid tier. The error callback is
        // empty, so a failed request changes nothing.
        AndroidStudio_weixin.Weixin150.WeixinTixianHistory((history) => {

            foreach (var item in history.data)
            {
                if (item.count > 0)
                {
                    // WithdrawSucc runs only for keys where UpdateWithdrawInfo returns false.
                    if (!Singlton<ShareRedSchduleData>.Instance.UpdateWithdrawInfo(item.waKey))
                    {
                        mPanel.WithdrawSucc(item.waKey);
                    }
                }
            }

            //天天领奖验证
            UIDayReward.UI_DayRewardData.Init();
            // Init runs before this loop. An exception from one key is swallowed, so the remaining
            // entries are still applied.
            foreach (var item in history.data)
            {
                try
                {
                    if (item.count > 0)
                    {
                        UIDayReward.UI_DayRewardData.Data.UpdateInfo(item.waKey, 100, true);
                    }
                }
                catch (Exception)
                {

                }
            }
        }, (errorinfo) => {

        });
    }


    /// <summary>
    /// Coins per currency unit: 0.3 gives 3 000 coins and 1 gives 10 000.
    /// </summary>
    public static readonly int Rmb_ConverCoin_Ratio = 10_000;

    /// <summary>
    /// 推送1万硬币数量(coin*10000)
    /// </summary>
    /// <param name="coins"></param>
    /// <param name="maxLv"></param>
    public static void PushConverCoin(int coins, int maxLv, Action<bool> callback)
    {
        WeXin.WeChatContral.Instance.PushCoins(coins, maxLv, callback);
    }

    /// <summary>
    /// 弃用
    /// </summary>
    /// <param name="coins"></param>
    /// <param name="callback"></param>
    [Obsolete("已弃用",true)]
    public static void Withdraw(int coins, Action<bool> callback)
    {
    }


    /// <summary>
    /// 微信提现
    /// </summary>
    /// <param name="key">钱包key</param>
    /// <param name="pushState">微信推送状态</param>
    /// <param name="errorcode">推送失败原因</param>
    public static void WeixinTixian(string key,Action<bool> pushState, Action<WeXin.ErrorCode> errorcode)
    {
        WeXin.WeChatContral.Instance.WeixinTixian(key,pushState, errorcode);
    }

    public static void AddLocalWithdrawHistory(float value)
    {
        // Every local record is added with a count of 1.
        WeXin.WeChatContral.Instance.AddWithdrawData(value, 1);
    }

    public static float GetWithdrawTarget()
    {
       return  WeXin.WeChatContral.Instance.WithdrawTarget;
    }

    /// <summary>
    /// 取得微信提现记录
    /// </summary>
    /// <returns></returns>
    public static List<float> GetWithdrawHisotryInfo()
    {
        return WeXin.WeChatContral.Instance.GetWithdrawInfo();
    }



    /// <summary>
    /// 分享文本
    /// </summary>
    /// <param name="dir"></param>
    public static void Share_Text(string dir)
    {
        WeXin.WeChatContral.Instance.Share(dir, null, null);
    }

    /// <summary>
    /// 分享网页
    /// </summary>
    /// <param name="url"></param>
    /// <param name="tittle"></param>
    /// <param name="dir"></param>
    /// <param name="shareType"></param>
    public static void Share_Web(string url, string tittle, string dir, int shareType)
    {
        WeXin.WeChatContral.Instance.Share_Web(url, tittle, dir, shareType);
    }
}
