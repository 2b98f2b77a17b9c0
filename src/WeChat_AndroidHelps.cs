/*
 * Receives Android-to-Unity messages on a persistent GameObject named WeChat_AndroidHelps and
 * forwards each one to the complete or fail callback assigned most recently. The object's name and
 * method names must stay as they are, since the native side addresses messages by them.
 */
using UnityEngine;

/// <summary>
/// 微信安卓回调:安卓通过UnitySendMessage("WeChat_AndroidHelps","OnCompleteCallback"/"OnFaildCallback",msg)回调
/// </summary>
public class WeChat_AndroidHelps : MonoBehaviour
{
    public delegate void Callback(string message);

    private static WeChat_AndroidHelps mInstance;

    public static WeChat_AndroidHelps Instance
    {
        get
        {
            if (mInstance == null)
            {
                // Created on first access and kept across scene loads, so native messages still
                // find it later.
                GameObject gameObject = new GameObject("WeChat_AndroidHelps");
                DontDestroyOnLoad(gameObject);
                mInstance = gameObject.AddComponent<WeChat_AndroidHelps>();
            }
            return mInstance;
        }
    }

    public Callback CompleteCallback;
    public Callback FaildCallback;

    public void OnCompleteCallback(string message)
    {
        if (CompleteCallback != null)
            CompleteCallback(message);
    }

    public void OnFaildCallback(string message)
    {
        if (FaildCallback != null)
            FaildCallback(message);
    }
}
