/*
 * Lazily creates one GameObject named UIProfilerLogger and returns it.
 */
using UnityEngine;

/// <summary>
/// Profiler采样挂靠的对象
/// </summary>
public static class UIProfilerLogger
{
    static GameObject mGameObject;

    public static GameObject GameObject
    {
        get
        {
            // Unity's null check also rebuilds the object after it has been destroyed, for example
            // by a scene change.
            if (mGameObject == null)
            {
                mGameObject = new GameObject("UIProfilerLogger");
            }
            return mGameObject;
        }
    }
}
