/*
 * Drives a vehicle once along a fixed waypoint route and spins its wheels forever. Start copies
 * the waypoint world positions and hides their meshes. It then schedules the body move for one
 * second later and starts the wheel loops at once.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;
using System;
public class CarAutoMove : MonoBehaviour
{
    [Header("穿件时间间隔")]
    public float CreatTimeDis;

    [Header("路点集")]
    public Transform[] Waypoints;
    /// <summary>
    /// World positions copied from Waypoints in Start; later moves of those transforms do not
    /// change the route.
    /// </summary>
    private Vector3[] mWaypoints;


    [Header("车轮")]
    public Transform[] CarWheels;
    [Header("车轮旋转方向")]
    public WheelDir CarWheelRoundDir;
    public enum WheelDir
    {
        X,
        Y,
        Z,
    }

    static Vector3 mRotationX = new Vector3(360, 0, 0);
    static Vector3 mRotationY = new Vector3(0, 360, 0);
    static Vector3 mRotationZ = new Vector3(0, 0, 360);
    /// <summary>
    /// One full wheel turn per second whatever the body's speed.
    /// </summary>
    static float mRoataionTime = 1f;

    /// <summary>
    /// Seconds for the whole route; the body moves linearly, so its speed depends on total route
    /// length.
    /// </summary>
    static float mCarRunTime = 30;

    private void Start()
    {
        mWaypoints = new Vector3[Waypoints.Length];
        for (int i = 0; i < Waypoints.Length; i++)
        {
            mWaypoints[i] = Waypoints[i].position;
            // A waypoint without a MeshRenderer makes GetComponent return null; the exception is
            // caught so the loop goes on to the next waypoint.
            try
            {
                Waypoints[i].GetComponent<MeshRenderer>().enabled = false;
            }
            catch (Exception e)
            {

            }
        }

        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            //移动 车体

            // 1此运动
            CarWheels[0].parent.DOPath(mWaypoints, mCarRunTime, PathType.Linear, PathMode.Full3D, 10).SetLookAt(0).SetEase(Ease.Linear);
        }).AddTo(this);


        // 车轮转动
        switch (CarWheelRoundDir)
        {
            case WheelDir.X:
                for (int i = 0; i < CarWheels.Length; i++)
                {
                    CarWheels[i].DOLocalRotate(mRotationX, mRoataionTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                }
                break;
            case WheelDir.Y:
                for (int i = 0; i < CarWheels.Length; i++)
                {
                    CarWheels[i].DOLocalRotate(mRotationY, mRoataionTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                }
                break;
            case WheelDir.Z:
                for (int i = 0; i < CarWheels.Length; i++)
                {
                    CarWheels[i].DOLocalRotate(mRotationZ, mRoataionTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                }
                break;
            default:
                break;
        }
    }

}
