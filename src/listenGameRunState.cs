/*
 * While the game is playing, creates a scene-persistent object with this component, which copies
 * Unity's pause callback into a static reactive flag that starts true.
 */
using UnityEngine;

public class ListenGameRunState : MonoBehaviour
{
    public static void AutoInit()
    {
        if (Application.isPlaying)
        {
            var mgo = new GameObject("ListenGameRunState");
            mgo.AddComponent<ListenGameRunState>();
            GameObject.DontDestroyOnLoad(mgo);
        }
    }
    /// <summary>
    /// 存储　游戏是否在前台运行
    /// </summary>
    public static UniRx.ReactiveProperty<bool> GameStatue_RunForward = new UniRx.ReactiveProperty<bool>(true);
    void OnApplicationPause(bool isShow)
    {
        // Pausing, as when the app goes to the background, sets the flag false; resuming sets it
        // back to true.
        GameStatue_RunForward.Value = !isShow;
    }
}
