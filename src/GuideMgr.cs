/*
 * Holds the tutorial step as a reactive value loaded from saved data; AddStep raises it by one and
 * saves it.
 */
using UniRx;
using UnityEngine;

public class GuideMgr : Singlton<GuideMgr>
{
    public ReactiveProperty<int> guideStep=new ReactiveProperty<int>();
    public int clickScreen = 0;

    public void Init()
    { 
        Debug.Log("GameDataMgr.Simple.Data.GuideNowStep"+ GameDataMgr.Simple.Data.GuideNowStep);

        // Saved steps 7 and 10 both resume at step 9; for example, a save at 10 shows step 9 after
        // Init.
        if (GameDataMgr.Simple.Data.GuideNowStep == 10)
        {
            GameDataMgr.Simple.Data.GuideNowStep = 9;
        }
        if (GameDataMgr.Simple.Data.GuideNowStep == 7)
        {
            GameDataMgr.Simple.Data.GuideNowStep = 9;
        }

        guideStep.Value = GameDataMgr.Simple.Data.GuideNowStep;

        IDebug.Log("GuideMgrInit:  "+ GameDataMgr.Simple.Data.GuideNowStep);
    }

    public void AddStep()
    {
        guideStep.Value++;
        GameDataMgr.Simple.Data.GuideNowStep = guideStep.Value;

        GameDataMgr.Simple.SaveData();

        IDebug.Log("NextBtnOnclick"+ Singlton<GuideMgr>.Instance.guideStep.Value);
    }
}
