/*
 * EditorPathInfo marks path points in the scene, and PathInfoPos is their saved form with a
 * serializable position. GamePathInfoPos carries the same flags with a Unity Vector3 for use at
 * run time.
 */
using UnityEngine;
using System;

[Serializable]
public class EditorPathInfo : MonoBehaviour
{
    [Tooltip("隶属于第几路径")]
    public int PathIndex;

    [Tooltip("砖块搬运点")]
    public bool isBrichGetPoint;
    [Header("隶属于第一个货运点")]
    public int BrickPilePoint;
}

/// <summary>
/// 创建地图保存信息
/// </summary>
[Serializable]
public class PathInfoPos
{
    public  MPosition MPosition ;
    public bool IsBrichiGetPoint;
    public int BrickPilePoint;
}

public class GamePathInfoPos {
    public Vector3 Pos;
    public bool IsBrickGetPoint;
    public int BrickPilePoint;
    public GamePathInfoPos(Vector3 mpos, bool misBrickGetPoint, int mBrickPilePoint)
    {
        Pos = mpos;
        IsBrickGetPoint = misBrickGetPoint;
        BrickPilePoint = mBrickPilePoint;
    }

}
