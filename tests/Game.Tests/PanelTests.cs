using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Rules under the panels of issue 10: the guide's step order, the map's open and locked levels, a settings toggle kept.</summary>
public class PanelRuleTests : IDisposable
{
    readonly string mOldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
    readonly string mDataDir = HostRun.NewDataDir();

    public PanelRuleTests()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", mDataDir);
        GameDataMgr.Init();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", mOldDataDir);
        Directory.Delete(mDataDir, true);
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(7, 9)]
    [InlineData(8, 8)]
    [InlineData(10, 9)]
    [InlineData(13, 13)]
    public void GuideResumesAtTheSavedStepAndRedoesTheSupermanAndLevelUpSteps(int saved, int resumed)
    {
        GameDataMgr.Simple.Data.GuideNowStep = saved;
        var guide = new GuideMgr();
        guide.Init();
        Assert.Equal(resumed, guide.guideStep.Value);
        guide.AddStep();
        Assert.Equal(resumed + 1, new Simple().Data.GuideNowStep);
    }

    [Fact]
    public void FinishingALevelOpensTheNextOnTheMapAndClosesItself()
    {
        var complex = GameDataMgr.Complex.Data;
        Assert.Equal(new[] { 1 }, complex.mList_CanMeanTimeBuild);
        Assert.Single(complex.mDic_BuildingInfo);
        Singlton<GetDataMgr>.Instance.UnLockNewBuild(1);
        Assert.Equal(new[] { 2 }, complex.mList_CanMeanTimeBuild);
        Singlton<GetDataMgr>.Instance.UnLockNewBuild(2);
        Assert.Equal(new[] { 3 }, complex.mList_CanMeanTimeBuild);
    }

    [Fact]
    public void SettingToggleIsSavedAndTurnsItsVolumeDown()
    {
        var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPanel/SettingPanel")).GetComponent<SettingPanel>();
        panel.musicToggle.isOn = true;
        panel.musicToggle.isOn = false;
        Assert.False(new Simple().Data.MusicSwitch);
        Assert.True(new Simple().Data.SoundSwitch);
        Assert.Equal(0.01f, AudioController.GetCategory("Music").Volume);
        panel.musicToggle.isOn = true;
        Assert.True(new Simple().Data.MusicSwitch);
    }
}
