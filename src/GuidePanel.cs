/*
 * Runs the tutorial overlay from GuideMgr's guideStep stream. Each step sets the talk text, the
 * finger's target, and whether the full-screen NextBtn covers the screen. Tapping NextBtn advances
 * only on dialogue steps. A per-frame watcher pushes the panel back while step is below 12 and the
 * main panel is on top. The panel removes itself from step 15 onward.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导面板:每一步显示小人的对话和指向目标的手指,对话步骤点击NextBtn进入下一步
/// </summary>
public class GuidePanel : BasePanel
{
    public Transform finger;
    public Transform people;
    public Text talkText;
    //全屏按钮,名字NextBtn(CameraManager按名字识别)
    public Button NextBtn;

    //每一步的对话,下标为步骤
    private static readonly string[] mTalks = { "", "老板好,欢迎来到工地!", "工人们会把砖块搬上楼,盖好房子", "金币可以升级收入、工人和速度", "盖房子还能领红包,攒够就能提现",
        "等级条涨满就能升级", "点击等级条领取升级奖励", "领取升级奖励吧", "连续点击屏幕三次,工人干得更快", "超人来帮忙啦!", "超人搬砖中...", "点击雇佣临时工" };

    private void Start()
    {
        NextBtn.ButtonAddListener(() =>
        {
            int step = GameDataMgr.Simple.Data.GuideNowStep;
            //只有对话步骤由点击推进
            if (step > 4 && step != 9) return;
            // Step 9 also starts VideoShowSuperMan before the step advances.
            if (step == 9) Singlton<MainGame>.Instance.VideoShowSuperMan(1, 10f);
            Singlton<GuideMgr>.Instance.AddStep();
        });
        Singlton<GuideMgr>.Instance.guideStep.Subscribe(ShowStep).AddTo(this);
        //关卡完成时OnlyShowPanel会清掉本面板,第12步前回到主界面时重新压入
        Observable.EveryUpdate().Where(_ => GameDataMgr.Simple.Data.GuideNowStep < 12 && !UIPanelManager.Instance.IsContainPanel(PanelType.GuidePanel) && UIPanelManager.Instance.GetPeekPanel() == MainPanel.Instance)
            .Subscribe(_ => UIPanelManager.Instance.PushPanel(PanelType.GuidePanel, false)).AddTo(this);
    }

    void ShowStep(int step)
    {
        // mTalks has 12 entries, 0 to 11, so from step 12 the character is hidden and no text is
        // set.
        people.gameObject.SetActive(step < mTalks.Length);
        if (step < mTalks.Length) talkText.text = mTalks[step];
        MainPanel main = MainPanel.Instance;
        Transform target = null;
        // Steps 5 and 6 point at LvInfo, 8 at ClickScreen, and 11 at the temporary-worker button.
        // All other steps hide the finger.
        if (step == 5 || step == 6) target = main.LvInfo;
        else if (step == 8) target = main.ClickScreen.transform;
        else if (step == 11) target = main.GetComponent<TemporaryUIBtn>().ClickBtn.transform;
        finger.gameObject.SetActive(target != null);
        //第8步点击屏幕:全屏按钮让开,点击落到主界面
        NextBtn.gameObject.SetActive(step != 8);
        if (target != null) finger.position = target.position;
        //引导结束时关闭自己(第11步由临时工按钮关闭)
        if (step >= 15 && UIPanelManager.Instance.GetPeekPanel() == this) UIPanelManager.Instance.PopPanel();
    }
}
