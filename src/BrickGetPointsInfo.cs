/*
 * Serializable record pairing a brick get point index with its stored position.
 */
using UnityEngine;
using System;

[Serializable]
public class BrickGetPointsInfo 
{
    public int Index;
    public  MPosition MPosition ;
}
