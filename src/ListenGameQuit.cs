/*
 * AutoInit creates a persistent object whose quit handler saves the last map scene and the Simple
 * and Complex data.
 */
using UnityEngine;

/// <summary>
/// 监听游戏直接断开的崩溃前的储存状态
/// </summary>
public class ListenGameQuit : MonoBehaviour
{
    public static void AutoInit()
    {
        GameObject obj = new GameObject("ListenGameQuit");
        obj.AddComponent<ListenGameQuit>();
    }
    void Awake()
    {
        // Keeps the listener alive across scene loads so OnApplicationQuit still fires.
        DontDestroyOnLoad(this.gameObject);
    }
    public void OnApplicationQuit()
    {
        IDebug.Log("程序终止");
        UIMapMgr.Instance.SaveLastScend();
        GameDataMgr.Simple.SaveData();
        GameDataMgr.Complex.SaveData();
    }
}
