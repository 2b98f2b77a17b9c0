/*
 * Transform helpers that destroy the owning GameObject, immediately or after a delay, and clone a
 * transform under the same parent.
 */
using UnityEngine;

public static class TransfromExtension
{
    public static void DestroyTrans(this Transform mtrans)
    {
        MonoBehaviour.Destroy(mtrans.gameObject);
    }
    public static void DestroyTrans(this Transform mtrans,float time)
    {
        MonoBehaviour.Destroy(mtrans.gameObject,time);
    }
    public static Transform Clone(this Transform mtrans)
    {
        if (mtrans == null)
        {
            IDebug.LogError("The Clone object is empty");
            return null;
        }
        // With worldPositionStays false, the clone copies the local position, rotation and scale;
        // null input logs an error and returns null.
        return MonoBehaviour.Instantiate(mtrans, mtrans.parent, false).transform;
    }
}
