/*
 * Drives the online-reward panel: a fill bar for run time, one marker per milestone, minute labels
 * and a rewarded-ad button. Each progress tick from OnLineControl recomputes the bar and restyles
 * the markers by state; the button is interactable only while some milestone is Achieved. Watching
 * the ad opens one reward panel per Achieved milestone and then marks all of them HadGetReward.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class OnLineView : MonoBehaviour
{
    static float mRoundRadius = 0.0825f;
    /// <summary>
    /// Fill positions of the four milestones on the bar; segment k fills between entry k-1 and
    /// entry k.
    /// </summary>
    static float[] mSchduleNode = new float[] { 0.166f, 0.445f, 0.718f, 1 };
    public Image SliderValue;
    public Transform RewardTrans;
    //直接显示分钟吧
    public Transform TimeDir;
    static Vector3 mRotationEndValue = new Vector3(0, 0, -360);
    static float mRotationTime = 10;
    public Button ADGetBtn;
    /// <summary>
    /// Seconds per minute, used for the minute labels and analytics keys, so 300 becomes 5.
    /// </summary>
    static int timeNodeR = 60;

    private void Start()
    {

        // Must run before the subscription below, which fires at once with the current value and
        // calls RefreshView, which needs the node-to-marker map.
        InitViwe(Singlton<OnLineControl>.Instance.OnLineTimeNode);
        Singlton<OnLineControl>.Instance.NowRunSchdule.Subscribe(value =>
        {
            // Sums each segment's width times its clamped progress. Example: at 180 s, segment one
            // is full (0.166) and segment two half (0.5 × 0.279), giving about 0.306; later
            // segments clamp to 0.
            float mRealValue = 0;
            float mTimeNodePrecent = Singlton<OnLineControl>.Instance.GetTimeNodePrecent(Singlton<OnLineControl>.Instance.OnLineTimeNode[0]);
            mRealValue += mSchduleNode[0] * mTimeNodePrecent;
            float mTimeNodePrecent2 = Singlton<OnLineControl>.Instance.GetTimeNodePrecent(Singlton<OnLineControl>.Instance.OnLineTimeNode[1]);
            mRealValue += (mSchduleNode[1] - mSchduleNode[0]) * mTimeNodePrecent2;
            float mTimeNodePrecent3 = Singlton<OnLineControl>.Instance.GetTimeNodePrecent(Singlton<OnLineControl>.Instance.OnLineTimeNode[2]);
            mRealValue += (mSchduleNode[2] - mSchduleNode[1]) * mTimeNodePrecent3;
            float mTimeNodePrecent4 = Singlton<OnLineControl>.Instance.GetTimeNodePrecent(Singlton<OnLineControl>.Instance.OnLineTimeNode[3]);
            mRealValue += (mSchduleNode[3] - mSchduleNode[2]) * mTimeNodePrecent4;
            SliderValue.fillAmount = mRealValue;
            RefreshView();
        }).AddTo(this);
        InitTimerDir();


        ADGetBtn.ButtonAddListener(() =>
        {
            GameAdControl.Instance.ShowRwAd("online_video",
           new AndroidControl.Callback(() =>
            {
                //1,获得广告
                var mAllState = Singlton<OnLineControl>.Instance.GetOnLineAllInfo;
                // Every Achieved milestone pushes its own reward panel and is marked HadGetReward
                // afterwards.
                List<int> mAchieveState = new List<int>(mAllState.Count);
                foreach (var item in mAllState)
                {
                    switch (item.Value)
                    {
                        case OnLine_M.GetState.NoAchieve:
                            break;
                        case OnLine_M.GetState.Achieved:
                            mAchieveState.Add(item.Key);
                            // The amount is computed when the panel is queued, from the current
                            // HaveRmb, and credited only when that panel's get or close button is
                            // pressed.
                            float mValue = Singlton<MainGame>.Instance.GetGameRedRmb(Singlton<MainGame>.Instance.HaveRmb.Value);
                            var mData = new RedpanelV2.Data(
                                RedpanelV2.PanelShowType.Two, 
                                RedpanelV2.TwoPanelBtnShowType.BtnInfo0, 
                                mValue,
                                delegate (RedpanelV2 mpanel, RedpanelV2.PanelClickBtn mClickBtn) 
                                {
                                    switch (mClickBtn)
                                    {
                                        case RedpanelV2.PanelClickBtn.Two_GetBtn:                                                                             
                                        // Both buttons pay out the same way: pop this panel,
                                        // record the milestone in minutes with the player's day
                                        // count, and credit mValue.
                                        case RedpanelV2.PanelClickBtn.Two_CloseBtn:
                                            UIPanelManager.Instance.PopPanel();
                                            UmengDisMgr.Instance.CountOnPeoples("online_get", $"{item.Key / timeNodeR}_{GameDataMgr.Simple.Data.EnterGameDays}");
                                            Singlton<MainGame>.Instance.UpdateGameRmb(mValue);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                );
                            UIPanelManager.Instance.PushPanel(PanelType.RedPanel, false, mData);
                            break;
                        case OnLine_M.GetState.HadGetReward:                        
                            break;
                        default:
                            break;
                    }
                    
                }
                //2,获取全部成就级升序排序
                mAchieveState.Sort();
                // States change only after the loop, since marking inside it would modify the
                // dictionary being enumerated.
                mAchieveState.ForEach(Singlton<OnLineControl>.Instance.AddGetRewardLog);
                RefreshView();
            }), null, null);
        });
    }
    /// <summary>
    /// 初始化界面视图
    /// </summary>
    /// <param name="mTimeNode"></param>
    private void InitViwe(int[] mTimeNode)
    {
        // Pairs milestones with marker children by index, so the container's children must be in
        // milestone order and no more numerous than the milestones.
        mDic_DataFit = new Dictionary<int, Transform>(mTimeNode.Length);
        var mContainer = RewardTrans.parent;
        for (int i = 0; i < mContainer.childCount; i++)
        {
            mDic_DataFit.Add(mTimeNode[i], mContainer.GetChild(i));
        }
    }

    Dictionary<int, Transform> mDic_DataFit;

    private void RefreshView()
    {
        var mAllState = Singlton<OnLineControl>.Instance.GetOnLineAllInfo;
        bool mIsAddButtonInteractOn = false;
        foreach (var item in mAllState)
        {
            Transform mData;
            mDic_DataFit.TryGetValue(item.Key, out mData);
            // Child 0 of a marker shows and spins while Achieved; child 2 shows once the reward is
            // collected.
            switch (item.Value)
            {
                case OnLine_M.GetState.NoAchieve:
                    mData.GetChild(0).HideCanvasGroup();
                    mData.GetChild(2).HideCanvasGroup();
                    break;
                case OnLine_M.GetState.Achieved:
                    mData.GetChild(0).ShowCanvasGroup();
                    mData.GetChild(2).HideCanvasGroup();
                    // Because RefreshView runs on every tick, this tween and the count call below
                    // are issued again each second for every Achieved milestone.
                    mData.GetChild(0).DORotate(mRotationEndValue, mRotationTime, RotateMode.FastBeyond360).SetEase(DG.Tweening.Ease.Linear);
                    mIsAddButtonInteractOn = true;
                    UmengDisMgr.Instance.CountOnPeoples("online_achieve",$"{item.Key/timeNodeR}_{GameDataMgr.Simple.Data.EnterGameDays}");
                    break;
                case OnLine_M.GetState.HadGetReward:
                    mData.GetChild(0).HideCanvasGroup();
                    mData.GetChild(2).ShowCanvasGroup();
                    break;
                default:
                    break;
            }

        }

        ADGetBtn.interactable = mIsAddButtonInteractOn;
    }

    private void InitTimerDir()
    {
        for (int i = 0; i < TimeDir.childCount; i++)
        {
            // Labels take node i in order, so 600 s becomes 10 minutes; TimeDir must not have more
            // children than there are nodes.
            TimeDir.GetChild(i).GetComponent<Text>().text = $"{Singlton<OnLineControl>.Instance.OnLineTimeNode[i] / timeNodeR}分钟";
        }
    }

}
