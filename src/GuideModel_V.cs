/*
 * Holds the mask and arrow-group transforms that GuideModelV1 shows, moves and hides.
 */
using UnityEngine;

/// <summary>
/// 
/// 引导模块
/// 
/// </summary>
public class GuideModel_V : MonoBehaviour
{

    public Transform Mask;
    public Transform DirpointCenterPoint;


}
