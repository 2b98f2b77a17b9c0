using System;
using UnityEngine;

public class AndroidToast
{
    /// <summary>
    /// Any failure, for example off Android, is swallowed. Only the log line remains.
    /// </summary>
    public static void Toast(string str, eToastType type)
    {
        IDebug.Log("Toast:" + str);
        try
        {
            AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            // A toast needs the Android UI thread (the engine's thread has no Looper), so it is made there.
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                // (int)type is the duration, and 0 and 1 match Android's LENGTH_SHORT and LENGTH_LONG.
                Toast.CallStatic<AndroidJavaObject>("makeText", currentActivity.Call<AndroidJavaObject>("getApplicationContext"), str, (int)type).Call("show");
            }));
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// UNITY版谷歌提示气泡类型 
    /// </summary>
    public enum eToastType
    {
        /// <summary>
        /// 短提示
        /// </summary>
        eShort = 0x00,
        /// <summary>
        /// 长提示
        /// </summary>
        eLong = 0x01,
    }
}
