/*
 * Calls a named no-argument method on the current Android activity and keeps success and failure
 * handlers, which SuccCallback or FaildCallback run with a message. Each CallAndroid replaces the
 * previous handlers, so only the latest call's handlers fire. IsRunningXiaoman is static, so
 * Active_xiaoman and Close_Xiaoman set one flag shared by every instance.
 */
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.Events;

public class ReciveAnddroidHelp:MonoBehaviour
{
    public static bool IsRunningXiaoman { get; private set; }
    public delegate void Callback_msg(string info);
    public Callback_msg Callback_succ;
    public Callback_msg Callback_faild;
   public void SuccCallback(string msg)
    {
        if (Callback_succ != null)
            Callback_succ(msg);
    }
    public void FaildCallback(string msg)
    {
        if (Callback_faild != null)
            Callback_faild(msg);
    }

    public void CallAndroid( string fucName,Callback_msg succ, Callback_msg faild)
    {
        Callback_succ = succ;
        Callback_faild = faild;
        // Off Android, only the handlers are stored and no call is made.
        if (Application.platform == RuntimePlatform.Android)
        {
          
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call(fucName);
            // Dispose releases the Java references right away instead of waiting for garbage
            // collection.
            jo.Dispose();
            jc.Dispose();
        }
    }

    public void Active_xiaoman(string msg)
    {
        IsRunningXiaoman = true;
    }
    public void Close_Xiaoman(string msg)
    {
        IsRunningXiaoman = false;
    }

}
