/*
 * Plays a sound effect by ID, parenting it to a camera transform so it is heard whichever camera
 * is in use. The main camera's transform is looked up once and cached, while the object named
 * "UICamera" is searched for on every access. Play tries the main camera first, then the UI
 * camera, then plays with no parent.
 */
using ClockStone;
using UnityEngine;

/// <summary>
/// 游戏音效播放统一接口
/// 以防止游戏中各种摄像机使用时播放不到音效了
/// </summary>
public static class AudioPlay
{
    /// <summary>
    /// 保存摄像机的位置
    /// </summary>
    private static Transform mMainCamer;

    /// <summary>
    /// UI摄像机
    /// </summary>
    private static Transform mUICamera;

    /// <summary>
    /// 搭建场景的摄像机
    /// </summary>
    private static Transform MainCamera
    {
        get
        {
            if (mMainCamer == null)
            {
                Camera camera = Camera.main;
                if (camera != null)
                {
                    mMainCamer = camera.transform;
                }
            }

            return mMainCamer;
        }
    }

    private static Transform UICamera
    {
        get
        {
        	// When no object with that name is found, the transform found on an earlier call is
        	// returned instead.
        	GameObject UiCamera = GameObject.Find("UICamera");
            if (UiCamera != null)
            {
                mUICamera = UiCamera.transform;
            }

            return mUICamera;
        }
    }

    /// <summary>
    /// 音效播放
    /// </summary>
    /// <param name="audioID"></param>
    /// <returns></returns>
    public static AudioObject Play(string audioID)
    {
        if (MainCamera != null)
        {
            return AudioController.Play(audioID, MainCamera);
        }
        else if (UICamera != null)
        {
            return AudioController.Play(audioID, UICamera);
        }
        return AudioController.Play(audioID);
    }
}
