/*
 * Serializable transform snapshot with a look target, and a record holding one level number.
 */
using UnityEngine;
using System;

[Serializable]
public class TransInfoData
{
    public MPosition MPosition;
    public MQuaternion MQuaternion;
    public MPosition TargetPoint;

}

[Serializable]
public class SettingInfo
{
    public int Level;
}
