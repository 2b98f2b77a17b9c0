/*
 * Starts a group of broadcast items that all share one set of waypoints, taken from the items' own
 * starting positions, with each item's start staggered.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class BroadcastControl : MonoBehaviour
{
    [Header("每段路移动时间")]
    public float MoveTime;
    [Header("每个点停留时间")]
    public float StopTime;

    public BroadcastItem[] mAllItem;
    void Start()
    {
        List<Vector3> mSets = new List<Vector3>(mAllItem.Length);
        for (int a = 0; a < mAllItem.Length; a++)
        {
            mSets.Add(mAllItem[a].transform.localPosition);
        }

        for (int b = 0; b < mAllItem.Length; b++)
        {
            // Item b waits b*(StopTime+MoveTime) seconds. For example, with StopTime 1 and
            // MoveTime 2, item 2 starts after 6 s, one full step behind item 1.
            mAllItem[b].Init(mSets, MoveTime,StopTime, (b )* (StopTime+ MoveTime) );
        }
    }
}
