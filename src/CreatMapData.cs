/*
 * Serializable per-item map record with an index, a type, a position and rotation angles; the
 * outer class has no fields of its own.
 */
using UnityEngine;
using System;

[Serializable]
public class CreatMapData
{
    [Serializable]
    public class MapItemInfo
    {
        public int index;
        public int type;
        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotationX;
        public float RotationY;
        public float RotationZ;
    }
}
