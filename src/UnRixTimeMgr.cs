/*
 * Small timing helpers built on UniRx: a seconds-to-TimeSpan conversion and a one-shot delayed
 * action.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;


public class UnRixTimeMgr
{
    private static Dictionary<float, TimeSpan> mDic_DelayTime = new Dictionary<float, TimeSpan>(50);
    private static TimeSpan mEampTimeSpan;
    public static TimeSpan GetDelaySecondTime(float mTime)
    {
        // The lookup only writes mEampTimeSpan; the returned TimeSpan comes from mTime alone.
        mDic_DelayTime.TryGetValue(mTime, out mEampTimeSpan);
        return TimeSpan.FromSeconds(mTime);
    }
}

public class UniRxExtension
{
    public static void DelayTime(float time, Action action)
    {
        // The subscription is not returned, so the action runs once after the delay and the caller
        // can't cancel it.
        Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe((x) => { action(); });
    }
}
