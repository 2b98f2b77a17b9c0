/*
 * Singleton that owns the online-time model and advances it once per second while the application
 * is playing, publishing overall progress and whether any milestone awaits collection. Milestones
 * are 60, 300, 600 and 1200 seconds; views read states through GetOnLineAllInfo and report
 * collected rewards through AddGetRewardLog, which also saves.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
public class OnLineControl : Singlton<OnLineControl>
{
    /// <summary>
    /// 自身数据
    /// </summary>
    public OnLine_M mOnLine_M;

    public int[] OnLineTimeNode { get; private set; } = new int[] { 60, 300, 600, 1200 };

    int mTimeDis = 1;//秒

    private bool mIsHaveUpdate;
    public ReactiveProperty<float> NowRunSchdule = new ReactiveProperty<float>(0);
    public ReactiveProperty<bool> IsHaveUpdate = new ReactiveProperty<bool>(false);

    public OnLineControl()
    {
        mOnLine_M = new OnLine_M(OnLineTimeNode);
        Observable.Interval(TimeSpan.FromSeconds(mTimeDis)).Subscribe(_ =>
        {
            if (Application.isPlaying)
            {
                // Reset to false before the update so the ReactiveProperty, which only notifies on
                // change, fires true again on every tick that still has an Achieved milestone.
                IsHaveUpdate.Value = false;
                mOnLine_M.UpdateRunTime(mTimeDis, out mIsHaveUpdate);
                NowRunSchdule.Value = mOnLine_M.NowSchdule;
                IsHaveUpdate.Value =mIsHaveUpdate;
            }
        });
    }

    public void Init() {
    }

    public Dictionary<int,OnLine_M.GetState> GetOnLineAllInfo => mOnLine_M.mDic_GetState;

    /// <summary>
    /// 调用者保证后续的获奖流程  OnLine_M.GetState.HadGetReward  =>OnLine_M.GetState.Achieved=>OnLine_M.GetState.NoAchieve
    /// </summary>
    /// <param name="mTime"></param>
    public void AddGetRewardLog(int mTime)
    {
        mOnLine_M.UpdateIndexGetState(mTime, OnLine_M.GetState.HadGetReward);
        mOnLine_M.SaveData();
    }
    /// <summary>
    /// 获取在此时间节点下的运行的百分比
    /// </summary>
    /// <param name="timeNode"></param>
    /// <returns></returns>
    public float GetTimeNodePrecent(int timeNode)
    {
        // Returns progress within the segment ending at timeNode. Example: 180 s run and node 300
        // give (180-60)/(300-60) = 0.5; a value matching none of the first three nodes uses the
        // segment after the third.
        int mNowRuntime = mOnLine_M.HadRunTime;
        if (timeNode == OnLineTimeNode[0])
        {
            return Mathf.Clamp((float)mNowRuntime / timeNode, 0, 1);

        }
        else if (timeNode == OnLineTimeNode[1])
        {
            return Mathf.Clamp((float)(mNowRuntime - OnLineTimeNode[0]) / (timeNode - OnLineTimeNode[0]) ,0,1);
        }    
        else if (timeNode == OnLineTimeNode[2])
        {
            return Mathf.Clamp((float)(mNowRuntime - OnLineTimeNode[1]) / (timeNode - OnLineTimeNode[1]) , 0, 1);
        }    
        else
        {
            return Mathf.Clamp((float)(mNowRuntime - OnLineTimeNode[2]) / (timeNode - OnLineTimeNode[2]) , 0, 1);
        }
    }
}
