/*
 * Vibrates an Android device for the given milliseconds through the Java bridge, using the current
 * activity's vibrator service; other platforms return at once.
 */
using UnityEngine;

/// <summary>
/// 安卓原生接口
/// </summary>
public static class AndroidApiExtension
{
    /// <summary>
    /// 震动milliseconds毫秒:currentActivity.getSystemService("vibrator").vibrate(ms)
    /// </summary>
    public static void Shake(int milliseconds)
    {
        if (Application.platform != RuntimePlatform.Android) return;
        using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            var vibrator = activity?.Call<AndroidJavaObject>("getSystemService", "vibrator");
            // Passed as long so the call matches vibrate(long).
            vibrator?.Call("vibrate", (long)milliseconds);
        }
    }
}
