/*
 * Sends every call to the Android activity through the static Call, which only logs the name when
 * not on Android. A call given a Message queues it under its function name, and a reply of
 * "name|content" hands the content to the oldest waiting callback for that name. Reward video
 * calls store complete, close and fail callbacks, and OnRewardVideo picks one by state. The
 * private constructor makes the Recive object, which is kept across scene loads and forwards to
 * Singlton<AndroidControl>.Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 安卓交互:调用安卓端(广告,友盟,热云)方法,安卓通过UnitySendMessage回调到物体"AndroidControl"
/// </summary>
public class AndroidControl
{
    public delegate void Callback();
    public delegate void Message(string msg);

    /// <summary>
    /// Read once when the class is first used; it stays null off Android.
    /// </summary>
    private static AndroidJavaObject mActivity = Application.platform == RuntimePlatform.Android
        ? new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity") : null;
    //激励视频回调
    private Callback mComplete, mClose, mFail;
    //按方法名排队等待安卓回复
    private Dictionary<string, Queue<Message>> mDic_Message = new Dictionary<string, Queue<Message>>();

    private AndroidControl()
    {
        // UnitySendMessage reaches this object by name, so the name must stay "AndroidControl".
        GameObject gameObject = new GameObject("AndroidControl");
        GameObject.DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<Recive>();
    }

    /// <summary>
    /// 调用安卓Activity上的方法(Wechat也经此调用)
    /// </summary>
    public static void Call(string funcName, params object[] args)
    {
        if (mActivity == null)
        {
            IDebug.Log("非安卓平台:" + funcName);
            return;
        }
        mActivity.Call(funcName, args);
    }

    public void CallAndroidFunc(string funcName, string id = null)
    {
        if (id == null)
            Call(funcName);
        else
            Call(funcName, id);
    }

    /// <summary>
    /// Each call replaces all three stored callbacks, so only the latest request hears the result.
    /// </summary>
    public void CallAndroidFunc(string funcName, string id, Callback complete, Callback close, Callback fail)
    {
        mComplete = complete;
        mClose = close;
        mFail = fail;
        Call(funcName, id);
    }

    public void CallAndroidFunc_Message(string funcName, string key, Message message)
    {
        AddMessage(funcName, message);
        Call(funcName, key);
    }

    public void CallAndroidFunc_message(string funcName, Message message)
    {
        AddMessage(funcName, message);
        Call(funcName);
    }

    public void CallAndroidOnEvent(string funcName, string id, string table)
    {
        Call(funcName, id, table);
    }

    public void CallAndroidReYun(string funcName, int milliseconds)
    {
        Call(funcName, milliseconds);
    }

    public void CallUmengOnEvent(string id, string value = null)
    {
        Call("UmengOnEvent", id, value);
    }

    private void AddMessage(string funcName, Message message)
    {
        // Callbacks are queued per name, so several pending calls to one function are answered in
        // call order.
        if (!mDic_Message.TryGetValue(funcName, out Queue<Message> queue))
        {
            queue = new Queue<Message>();
            mDic_Message[funcName] = queue;
        }
        queue.Enqueue(message);
    }

    /// <summary>
    /// 安卓回复:"方法名|内容"
    /// </summary>
    private void OnMessage(string msg)
    {
        // The text splits at the first '|': "Foo|a|b" gives the name "Foo" and the content "a|b".
        // With no '|', the whole text is the name and the content is empty. A reply with no
        // waiting callback is dropped.
        int index = msg.IndexOf('|');
        string funcName = index < 0 ? msg : msg.Substring(0, index);
        if (mDic_Message.TryGetValue(funcName, out Queue<Message> queue) && queue.Count > 0)
        {
            Message message = queue.Dequeue();
            if (message != null)
                message(index < 0 ? "" : msg.Substring(index + 1));
        }
    }

    /// <summary>
    /// 激励视频状态:complete(看完),close(关闭),fail(失败)
    /// </summary>
    private void OnRewardVideo(string state)
    {
        // Any state other than "complete" or "close" runs the fail callback.
        Callback callback = state == "complete" ? mComplete : state == "close" ? mClose : mFail;
        // After complete the callbacks stay, so a later close still reaches mClose. After close or
        // fail they are cleared, and a repeat reply does nothing.
        if (state != "complete")
        {
            mComplete = mClose = mFail = null;
        }
        if (callback != null)
            callback();
    }

    /// <summary>
    /// 接收安卓UnitySendMessage的物体
    /// </summary>
    public class Recive : MonoBehaviour
    {
        public void OnMessage(string msg)
        {
            Singlton<AndroidControl>.Instance.OnMessage(msg);
        }

        public void OnRewardVideo(string state)
        {
            Singlton<AndroidControl>.Instance.OnRewardVideo(state);
        }
    }
}
