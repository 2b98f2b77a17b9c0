/*
 * While the game is playing, creates a scene-persistent object that carries this component, and
 * exposes a static reactive flag, starting false, that marks whether the game was destroyed.
 */
using UnityEngine;

public class ListenGameBeDestroy : MonoBehaviour
{
    public static void AutoInit()
    {
        if (Application.isPlaying)
        {
            var mgo = new GameObject("ListenGameBeDestroy");
            mgo.AddComponent<ListenGameBeDestroy>();
            GameObject.DontDestroyOnLoad(mgo);
        }
    }
    /// <summary>
    /// 存储　游戏是否删除
    /// </summary>
    public static UniRx.ReactiveProperty<bool> GameIsBeDestroy = new UniRx.ReactiveProperty<bool>(false);
    private void OnDestroy()
    {
        
    }
}
