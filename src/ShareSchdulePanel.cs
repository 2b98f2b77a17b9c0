/*
 * Drives the share-progress panel: close, help, video and withdraw buttons, a daily text, a list
 * of withdrawal rows, and a bar counting completed buildings. Start wires the buttons to
 * RedSchduleVirtual, reads today's text or generates and saves it, and builds one ShareSchduleItem
 * per amount from UI_DayRewardData. It then subscribes to PanelNeedUpdate and MakingLevel so that
 * the rows and the bar refresh. Each row's progress comes from UI_DayRewardData.Data.UpdateInfo,
 * which UpdatreUI calls for every row. A Yes click fetches that row's withdraw key the same way
 * and, on success, marks the key as withdrawn, saves, and refreshes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;
using UniRx;
using UIDayReward;
using Assets.CydaVex.Scripts.UI.UIWithdrawLog;

public class ShareSchdulePanel : MonoBehaviour
{
    [Tooltip("关闭按钮")]
    public Button CloseBtn;
    [Tooltip("问号按钮")]
    public Button QuestionBtn;
    [Tooltip("视频按钮")]
    public Button VideoBtn;
    [Tooltip("Content")]
    public Transform Content;
    [Tooltip("预设体")]
    public Transform Prefab;
    [Tooltip("每日领取")]
    public Text TodayGetText;
    [Tooltip("提现按钮")]
    public Button WithdrawBtn;
    [Tooltip("进度值")]
    public Image SliderValue;
    [Tooltip("进度文本")]
    public Text SliderText;
 

    /// <summary>
    /// Maps each withdraw amount to its row; it is filled in InitPanel, so UpdatreUI cannot run
    /// before InitPanel.
    /// </summary>
    private Dictionary<float, ShareSchduleItem> mDic_key_redSchduleItem;
    /// <summary>
    /// Percent values from UpdateInfo are divided by this to get a 0 to 1 fill: 45 becomes 0.45.
    /// </summary>
    const float mFullSchdule = 100;

    private void Start()
    {
        CloseBtn.ButtonAddListener( RedSchduleVirtual.ShareSchdule_CloseBtn);
        QuestionBtn.ButtonAddListener( RedSchduleVirtual.ShareSchdule_QuestionBtn);


        //视频按钮
        var mRemainText = VideoBtn.transform.Find("Remains").GetComponent<Text>();
      
        // This snapshot only sets the first remaining-count text; it is read again after each
        // successful video.
        var todayData = Singlton<ShareRedSchduleData>.Instance.mCommonData.MDaydata;
        
        mRemainText.text = string.Format("今日剩余:({0}/{1})",todayData.RemainVideos,todayData.MaxVideos);

        VideoBtn.ButtonAddListener(()=>{
           

           // Reads the live count on each click rather than the snapshot, so the limit still holds
           // after earlier videos.
           if(Singlton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.RemainVideos <= 0){
               ShowPublicTip.Instance.Show("今日视频次数已经用完,请明日再来");
               return;
           }

            RedSchduleVirtual.ShareSchdule_VideoBtn((isSuccess)=>{
                
                // Count and remaining text change only after a successful video; videos is the value
                // from AddVideoNumbers passed on to GameDayRewardVideoClicks.
                if(isSuccess){
                    int videos = 0;
                    Singlton<ShareRedSchduleData>.Instance.AddVideoNumbers(1,out videos);
                    //Umeng上报
                    Singlton<MainGame>.Instance.GameDayRewardVideoClicks.Value = videos;
                    UmengDisMgr.Instance.CountOnPeoples("mrjl_video",Singlton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.RemainVideos.ToString());
                    //更新视频UI
                    todayData = Singlton<ShareRedSchduleData>.Instance.mCommonData.MDaydata;
                    mRemainText.text = string.Format("今日剩余:({0}/{1})",todayData.RemainVideos,todayData.MaxVideos);
                }else{
                    IDebug.Log("视频播放失败");
                }
            });
        });

        //生成每天领取的随机数
        var todayGetText = Singlton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.TodayRandomValue;
        
        // Null means no text has been generated yet; once it is stored and saved, later openings
        // reuse it for as long as MDaydata keeps it.
        if(todayGetText != null){
            //1.本地有,读取
            
            TodayGetText.text = todayGetText;
        }else{
            //2.本地没有,生成并保存
            TodayGetText.text = RedSchduleVirtual.TodayGetInfo();
            Singlton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.TodayRandomValue = TodayGetText.text;
            Singlton<ShareRedSchduleData>.Instance.SaveCommonData();
        }


        //提现按钮
        WithdrawBtn.ButtonAddListener(()=>{
            RedSchduleVirtual.ShareSchdule_WithdrawBtn("null",(isSuccess,isShowPanel)=>{
            });
        });
        
       //窗口进度显示
        InitPanel();
        //监听内容改变
        Singlton<ShareRedSchduleData>.Instance.PanelNeedUpdate.Subscribe(value=>{
            // Only true triggers a refresh; false values are ignored.
            if(value){
              UpdatreUI();
            }
        }).AddTo(this);

        //窗口进入时的进度处理
        EnterPanelUpdate();
        
    }
    
    void InitPanel(){
        UIDayReward.UI_DayRewardData.Init();
        var data = UIDayReward.UI_DayRewardData.Data.GetPanelAllUseWithrawValue();
     
        // Add throws if GetPanelAllUseWithrawValue returns the same amount twice.
        mDic_key_redSchduleItem = new Dictionary<float, ShareSchduleItem>(data.Count);
        foreach (var item in data)
        {
            var mUI = Instantiate(Prefab,Content,false).GetComponent<ShareSchduleItem>();
            mDic_key_redSchduleItem.Add(item,mUI);
            // The lambda captures this row's amount, which serves as the UpdateInfo key and as the
            // value shown on success.
            mUI.SetClickTypeCall((clickType)=>{

                //提现 
                string withdrawKey;
                switch (clickType)
                {
                    case ShareSchduleItem.BtnType.No:
                       ShowPublicTip.Instance.Show("未达到领取条件");
                    break;
                    case ShareSchduleItem.BtnType.Yes:
                       UIDayReward.UI_DayRewardData.Init();
                       bool IsWithdraw;
                       float percentvalue;
                       // Called here only to get the withdraw key for this amount; the withdrawn
                       // flag and percent are not read.
                       UIDayReward.UI_DayRewardData.Data.UpdateInfo(item,0,out IsWithdraw,out percentvalue,out withdrawKey);
                       IDebug.Log("提现申请:"+withdrawKey);
                       RedSchduleVirtual.ShareSchdule_WithdrawBtn(withdrawKey,(withdrasSuccess,isShowPanel)=>{
                           if(withdrasSuccess){
                                // The key is marked withdrawn and saved before the refresh, so
                                // UpdatreUI then hides this row.
                                UIDayReward.UI_DayRewardData.Data.UpdateInfo(withdrawKey,0,true);
                                UIDayReward.UI_DayRewardData.Data.SaveData();
                                UpdatreUI();  
                                // The success popup and the withdraw log entry happen only when
                                // the callback also asks for the panel.
                                if(isShowPanel){
                                    //提现成功弹窗
                                    WithdrawSuccessPanel.ShowValue = item;
                                    UIPanelManager.Instance.PushPanel(PanelType.WithdrawSuccessPanel);
                                    //提现记录显示
                                    WithdrawLogData.AddInfo(GameTime.GameClock.NowTime,item);
                                }
                           }
                       });
                    break;
                }
            });
        }


        UpdatreUI();
        
    }

    void UpdatreUI(){
        UIDayReward.UI_DayRewardData.Init();
        foreach (var item in mDic_key_redSchduleItem)
        {
            bool IsWithdraw;
            float percentvalue;
            string withdrawKey;
            UIDayReward.UI_DayRewardData.Data.UpdateInfo(item.Key,0,out IsWithdraw,out percentvalue,out withdrawKey);

            float slidervalue = percentvalue/mFullSchdule;

            // Withdrawn rows pass true, which makes ShareSchduleItem hide the row, so the fill of
            // 1 has no visible effect.
            if(IsWithdraw){
                item.Value.UpdateUI(1,item.Key,true);
            }else{
                item.Value.UpdateUI(slidervalue,item.Key,false);
            }
            
        }
    }

    void EnterPanelUpdate(){
       
        // The bar is completed buildings divided by this number: 37 completed gives a fill of 0.37
        // and shows 37 in the text.
        int targetLevel = 100;

        // The MakingLevel value is not used; each emission triggers a recount of IsCompleted
        // across every entry of mDic_BuildingInfo.
        Singlton<MainGame>.Instance.MakingLevel.Subscribe(value=>{
            var info = GameDataMgr.Complex.Data.mDic_BuildingInfo;
            int mCurrentComplexCount = 0;
            foreach (var item in info)
            {
                if(item.Value.IsCompleted){
                    mCurrentComplexCount++;
                }
            }
            // The float cast prevents integer division, which would give 0 for any count below
            // 100.
            SliderValue.fillAmount = (float)mCurrentComplexCount / targetLevel;
            SliderText.text = string.Format("已通过{0}关",mCurrentComplexCount);
        }).AddTo(this);

    }
    
 
}
