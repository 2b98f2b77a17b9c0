/*
 * Holds nested data types for tween setup: a start and end vector, a duration and an ease curve.
 */
using DG.Tweening;
using UnityEngine;

public class XYZAnicontrol : MonoBehaviour
{
  
   public class AniInfo
   {
       [Header("起点位置或者角度")]
       public Vector3 StartPoint;
       [Header("终点位置或者角度")]
       public Vector3 EndPoint;
       [Header("移动时间")]
       public float MoveTime;
       [Header("DoTween动画曲线")]
       public Ease mEase;
   }



    public class AniSupmerposition
    {

    }
}
