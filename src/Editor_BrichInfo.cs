/*
 * Holds the brick authoring component, the saved brick record and the plain float holders it uses.
 * UnitTrans adds extension methods that convert those holders to and from Unity Transform values.
 * Saving reads world position, world rotation and world scale from a Transform; loading turns the
 * holders back into Vector3 and Quaternion.
 */
using UnityEngine;
using System;

[Serializable]
public class EditorBrichInfo : MonoBehaviour
{
    [Tooltip("是否切换移动路径")] public bool IsChangeMovePath;
    [Tooltip("准备切换的路径序号")] public int PathIndex;
    [Tooltip("砖块类型")] public int BrichType;
}

/// <summary>
/// 创建地图保存信息
/// </summary>
[Serializable]
public class BrichInfo
{
    public int index;
    public int type;
    public int PathPointIndex;
    public int[] ShowPathIndex;

    public  MPosition MPosition ;
    public  MScale MScale ;
    public  MQuaternion MQuaternion ;
}

[Serializable]
public class MPosition
{
    public MPosition(float x1, float y1, float z1)
    {
        this.x = x1;
        this.y = y1;
        this.z = z1;
    }
    public float x;
    public float y;
    public float z;
}

[Serializable]
public class MScale
{
    public MScale(float x1, float y1, float z1)
    {
        this.x = x1;
        this.y = y1;
        this.z = z1;
    }
    public float x;
    public float y;
    public float z;
}

[Serializable]
public class MQuaternion
{

    public MQuaternion(float a, float b, float c, float d)
    {
        x = a;
        y = b;
        z = c;
        w = d;
    }

    public float x;
    public float y;
    public float z;
    public float w;

}


public static class UnitTrans
{
    /// <summary>
    /// Vector3 is a struct, so the value returned from this shared field is a copy and callers
    /// never share it.
    /// </summary>
    private static Vector3 mToPosition;
    public static Vector3 ToPosition(this MPosition mp)
    {
        mToPosition.x = mp.x;
        mToPosition.y = mp.y;
        mToPosition.z = mp.z;
        return mToPosition;
    }

    public static MPosition ToMPosition(this Transform mTrans)
    {
        var mp = mTrans.position;
        return new MPosition(mp.x, mp.y, mp.z);
    }

    private static Quaternion mToQuaternion;
    public static Quaternion ToQuaternion(this MQuaternion mq)
    {
        mToQuaternion.x = mq.x;
        mToQuaternion.y = mq.y;
        mToQuaternion.z = mq.z;
        mToQuaternion.w = mq.w;
        return mToQuaternion;
    }

    public static MQuaternion ToMQuaternion(this Transform mtrans)
    {
        // World rotation, not local, stored as raw quaternion components so loading rebuilds it
        // exactly.
        var mq = mtrans.rotation;
        return new MQuaternion(mq.x, mq.y, mq.z, mq.w);
    }

    private static Vector3 mToScale;
    public static Vector3 Toscale(this MScale ms)
    {
        mToScale.x = ms.x;
        mToScale.y = ms.y;
        mToScale.z = ms.z;
        return mToScale;
    }

    public static MScale ToMScale(this Transform mtrans)
    {
        // lossyScale is the world scale, so any scaling on parents is baked into the saved value.
        var mscale = mtrans.lossyScale;
        return new MScale(mscale.x, mscale.y, mscale.z);
    }



}
