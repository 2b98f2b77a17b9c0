/*
 * Tests the game's panels in two ways. PanelRuleTests builds managers and panels in-process after
 * GameDataMgr.Init, advances Unity with Engine.Frame and checks saved data, UI values and
 * analytics events directly. PanelHostTests runs the whole game through HostRun.Play with a
 * semicolon-separated script of wait, click, tap, zoom, drag, back and show commands. Before a run
 * it seeds JSON save files into a fresh data directory, and afterwards it reads them back. Output
 * is checked piece by piece, split at each show, and the directory is deleted when the test
 * instance is disposed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules under the panels: the guide's step order, the map's open and locked levels, a settings toggle kept; the back key on the panel stacks, the loading bar's marks.</summary>
public class PanelRuleTests : DataDirTest
{
    /// <summary>
    /// xUnit builds a new instance for each test case, so the game data is initialised again before
    /// every test.
    /// </summary>
    public PanelRuleTests()
    {
        GameDataMgr.Init();
    }

    /// <summary>
    /// Each row maps a saved step to the step the guide resumes at. Steps 7 and 10 both fall back
    /// to 9, while 1, 8 and 13 resume where they were. For example, saved 10 resumes at 9, and one
    /// AddStep then saves 10.
    /// </summary>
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
        // The step is read through a fresh Simple rather than the one written above, so the check
        // covers the stored value and not only the guide's in-memory one.
        Assert.Equal(resumed + 1, new Simple().Data.GuideNowStep);
    }

    [Fact]
    public void GuidePointShownAgainAfterHidingShowsItsArrow()
    {
        // The arrow must come back at full opacity when the point is shown again after a hide, not
        // stay at the faded value.
        var guide = new GuideModelV1(new GameObject("Canvas").transform);
        var target = new GameObject("Target").transform;
        guide.ShowGuidePoint(GuideModelV1.DirPointType.Down_Right, Vector2.zero, target);
        guide.HideGuidePoint();
        guide.ShowGuidePoint(GuideModelV1.DirPointType.Down_Right, Vector2.zero, target);
        Assert.Equal(1f, guide.mGuideModel_V.DirpointCenterPoint.GetComponent<CanvasGroup>().alpha);
        // Destroying the guide at the end keeps its objects from staying in the scene for later
        // tests.
        guide.Destroy();
    }

    [Fact]
    public void FinishingALevelOpensTheNextOnTheMapAndClosesItself()
    {
        // At the start only level 1 can be built and one building record exists.
        var complex = GameDataMgr.Complex.Data;
        Assert.Equal(new[] { 1 }, complex.mList_CanMeanTimeBuild);
        Assert.Single(complex.mDic_BuildingInfo);
        Singlton<GetDataMgr>.Instance.UnLockNewBuild(1);
        // Each unlock replaces the list with the next level rather than appending to it, so after
        // levels 1 and 2 it holds only 3.
        Assert.Equal(new[] { 2 }, complex.mList_CanMeanTimeBuild);
        Singlton<GetDataMgr>.Instance.UnLockNewBuild(2);
        Assert.Equal(new[] { 3 }, complex.mList_CanMeanTimeBuild);
    }

    [Fact]
    public void AMapTileThatIsGoneNoLongerFollowsTheClock()
    {
        var info = GameDataMgr.Complex.Data.mDic_BuildingInfo[1];
        // The level is marked completed at the current clock time, so its tile counts down a full
        // period, which shows as 03:00 after one frame.
        info.IsCompleted = true;
        info.buildCompletesTime = GameTime.GameClock.NowTimeListening.Value;
        var item = new GameObject("Item");
        // The Item object gets its child before BuildItem is added, and the Text is placed on
        // cutDownCoin before the first frame runs.
        new GameObject("point").transform.SetParent(item.transform);
        var tile = item.AddComponent<BuildItem>();
        tile.LevelIndex = 1;
        var countdown = tile.cutDownCoin.gameObject.AddComponent<UnityEngine.UI.Text>();
        Engine.Frame();
        Assert.Equal("03:00", countdown.text);
        UnityEngine.Object.Destroy(item);
        Engine.Frame();
        // The clock moves 10 s after the tile is destroyed. The text still reads 03:00, so the
        // destroyed tile no longer updates on clock changes.
        GameTime.GameClock.NowTimeListening.Value = info.buildCompletesTime.AddSeconds(10);
        Assert.Equal("03:00", countdown.text);
    }

    [Fact]
    public void TheWinPanelsFireworksComeBackWhenItResumes()
    {
        // The pool object is created before the panel, and ShowingLevel is set through reflection.
        new GameObject("EffectPools").AddComponent<PathologicalGames.SpawnPool>();
        typeof(MainGame).GetProperty("ShowingLevel").SetValue(MainGame.Instance, 1);
        var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPanel/WinPanel")).GetComponent<WinPanel>();
        panel.OnEnter();
        panel.OnPause();
        // Pausing and then resuming must rebuild the fireworks, so a child whose name starts with
        // the effect prefix is present after OnSume.
        panel.OnSume();
        Assert.Contains(panel.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("effect_shengliyanhua"));
        panel.OnExit();
    }

    [Fact]
    public void SettingToggleIsSavedAndTurnsItsVolumeDown()
    {
        var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPanel/SettingPanel")).GetComponent<SettingPanel>();
        // The toggle is switched on and then off, so the off step is a real change of value.
        panel.musicToggle.isOn = true;
        panel.musicToggle.isOn = false;
        Assert.False(new Simple().Data.MusicSwitch);
        // Turning music off must leave the sound switch untouched and set the Music category's
        // volume to 0.01.
        Assert.True(new Simple().Data.SoundSwitch);
        Assert.Equal(0.01f, AudioController.GetCategory("Music").Volume);
        panel.musicToggle.isOn = true;
        Assert.True(new Simple().Data.MusicSwitch);
    }

    [Fact]
    public void LoadingBarCountsItsHalfAndFullMarksOnceALoad()
    {
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPanel/LoadScensePanel"));
        // One frame lets the loading panel start before the schedule is driven.
        Engine.Frame();
        var schdule = Singlton<MainGame>.Instance.LoadScenseSchdule;
        int before = Android.Umeng.Events.Count;
        // The schedule climbs from 0 in steps of 0.01 until it reaches 1, which takes about 100
        // assignments. Only events logged after the count taken above are checked, and each mark
        // must appear exactly once, in order.
        for (schdule.Value = 0; schdule.Value < 1; schdule.Value += 0.01f) { }
        var marks = Android.Umeng.Events.Skip(before).Where(e => e.Key == "FirstEnterGameLoadingsuccess").Select(e => e.Value);
        Assert.Equal(new[] { "50%", "100%" }, marks);
    }

    [Fact]
    public void BackClickPopsOneModulePanelEachTime()
    {
        // The stack reads its panel paths from a text asset and parents its panels under the new
        // Canvas.
        var stack = new UIStackMgr<UIStackOnRedSchdule.Type>(new GameObject("Canvas").transform, Resources.Load<TextAsset>("PanelPath/UIStackOnRedSchdulePanelPath").text);
        var main = stack.Push_R(UIStackOnRedSchdule.Type.main);
        stack.Push(UIStackOnRedSchdule.Type.rule);
        UIStackExit.ClickPop();
        UIStackExit.ClickPop();
        // Two back clicks pop both the rule panel and the main panel, so main ends hidden with
        // alpha 0.
        Assert.Equal(0, main.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void BackKeyListenerEndsWithItsRoot()
    {
        UIPanelManager.Instance.PushPanel(PanelType.SettingPanel);
        var root = new GameObject("UIRoot").AddComponent<MUIRoot>();
        Engine.Frame();
        // The root is destroyed after one frame, and Escape is pressed only after another frame.
        UnityEngine.Object.Destroy(root.gameObject);
        Engine.Frame();
        Input.SetKey(KeyCode.Escape);
        Engine.Frame();
        // The setting panel stays open, so the back key is no longer handled once its root is
        // gone.
        Assert.True(UIPanelManager.Instance.IsContainPanel(PanelType.SettingPanel));
        // The panel is popped here because UIPanelManager.Instance outlives this test.
        UIPanelManager.Instance.PopPanel();
    }
}

/// <summary>The panels played through the host from the main screen.</summary>
public class PanelHostTests : IDisposable
{
    /// <summary>
    /// Instantiated prefabs get a (Clone) suffix, so every panel path includes it.
    /// </summary>
    const string Ui = "UICanvas/Canvas/", Main = Ui + "MainPanel(Clone)/", Guide = Ui + "GuidePanel(Clone)/", Red = Ui + "RedPanel(Clone)/";
    const string Map = Ui + "MapPanel(Clone)/BuildParent/", Tool = Ui + "BuildToolPanel(Clone)/";
    /// <summary>
    /// Start waits, presses the start button and waits again; Play puts it before every script.
    /// </summary>
    const string Start = "wait 3;click GameRoot/WexinBtn;wait 10;";
    /// <summary>
    /// ToLevel2 confirms level 1's preview, waits 30 s for the level to finish, closes the share
    /// packet, goes to the next level and confirms level 2's preview.
    /// </summary>
    const string ToLevel2 = "click " + Ui + "BuildPreviewPanel(Clone)/OKBtn;wait 30;click " + Ui + "GameShareRed(Clone)/CloseBtn;"
        + "click " + Ui + "WinPanel(Clone)/nextLevelBtn;wait 12;click " + Ui + "BuildPreviewPanel(Clone)/OKBtn;";
    /// <summary>
    /// Each test instance gets its own data directory.
    /// </summary>
    readonly string mDataDir = HostRun.NewDataDir();

    public void Dispose() => Directory.Delete(mDataDir, true);

    void Seed(string key, string json) => File.WriteAllText(Path.Combine(mDataDir, key + ".json"), json);
    string Saved(string key) => File.ReadAllText(Path.Combine(mDataDir, key + ".json"));
    /// <summary>
    /// Splitting at "&gt; show" makes s[0] the output before the first show and s[n] the output
    /// from the n-th show onward.
    /// </summary>
    string[] Play(string commands) => HostRun.Play(Start + commands, mDataDir).Split("> show");

    [Fact]
    public void NewPlayerGuideRunsThroughLevelUpTapsSupermanTemporaryWorkerAndCameraToItsEnd()
    {
        string next = "click " + Guide + "NextBtn;", tap = "tap;";
        // The script walks the guide: preview, three Next presses, the level bar, the level-up
        // reward, three taps, level 1's finish, the temporary worker on level 2, then zoom and
        // drag steps. It ends with a malformed wait and a press on the closed guide.
        var s = Play("click " + Ui + "BuildPreviewPanel(Clone)/OKBtn;" + next + next + next + "show;" + next + "wait 5;show;"
            + "click " + Main + "LvInfo/ClickBtn;wait 0.5;show;click " + Ui + "LevelUpPanel(Clone)/getBtn;wait 0.5;show;"
            + tap + tap + tap + "show;" + next + "wait 5;click " + Ui + "GameShareRed(Clone)/CloseBtn;click " + Ui + "WinPanel(Clone)/nextLevelBtn;wait 15;show;"
            + "click " + Ui + "BuildPreviewPanel(Clone)/OKBtn;click " + Main + "TemproraryBtn;wait 1;show;"
            + "zoom -1;show;drag 30;wait 1;show;zoom 5;show;zoom -1;show;wait x;click " + Guide + "NextBtn");
        Assert.Contains("talkText: 盖房子还能领红包,攒够就能提现", s[1]);
        // The decoration button is still hidden while the guide runs.
        Assert.DoesNotContain("OrnamentBtn", s[1]);
        Assert.Contains("talkText: 点击等级条领取升级奖励", s[2]);
        Assert.Contains("panels: MainPanel > GuidePanel > LevelUpPanel", s[3]);
        Assert.Contains("LevelUpPanel(Clone)/titleText: 升到2级", s[3]);
        Assert.Contains("LvInfo/Text: 等级2", s[4]);
        Assert.Contains("talkText: 连续点击屏幕三次,工人干得更快", s[4]);
        Assert.Contains("talkText: 超人来帮忙啦!", s[5]);
        // Level 1 was finished meanwhile: the guide comes back on the next level at the temporary worker.
        Assert.Contains("scene: Level2", s[6]);
        Assert.Contains("talkText: 点击雇佣临时工", s[6]);
        Assert.Contains("panels: MainPanel\n", s[7]);
        Assert.Contains("button " + Main + "OrnamentBtn", s[7]);
        Assert.Contains("button " + Main + "SigninBtn", s[7]);
        // Step 13 asks for a zoom (at the widest view one zoom out stays there), step 14 for a move of the camera
        // around the house, at its distance; then the build-progress red packets come.
        Assert.Contains("camera: fov 45 position (-21.2, 5.86, -79.14)", s[8]);
        Assert.Contains("camera: fov 45 position (-57.93, 5.86, -57.93)", s[9]);
        Assert.Contains("panels: MainPanel > RedPanel", s[9]);
        Assert.Contains("camera: fov 30 ", s[10]);
        Assert.Contains("camera: fov 35 ", s[11]);
        // The guide ends with step 15 saved.
        Assert.Contains("\"GuideNowStep\":15", Saved(Simple.key));
        // The host reads on after a malformed wait, and the closed guide's button can no longer be pressed.
        Assert.EndsWith("wait: not a number of seconds: x\n> click " + Guide + "NextBtn\nno such button: " + Guide + "NextBtn\n", s[11]);
    }

    [Fact]
    public void MapOpensFinishedLevelsAsPreviewWithDecorationsAndPaysAFinishedHouseEvery180Seconds()
    {
        // A saved step of 15 skips the guide.
        Seed(Simple.key, "{\"GuideNowStep\":15}");
        string orn = Ui + "OrnamentPanel(Clone)/Area/mFirstItem/", getRed = "click " + Red + "OpenBtn;wait 1;click " + Red + "GetBtn;wait 1;";
        // The script opens the map, presses the locked B3 and the finished B1, visits B1, attains
        // a decoration and takes its packet, waits 150 s and returns to the map. It collects B1's
        // house payout and then enters B2.
        var s = Play(ToLevel2 + "click " + Main + "MapEnterBtn;wait 1;show;click " + Map + "B3/Item/houseBtn;click " + Map + "B1/Item/houseBtn;show;"
            + "click " + Map + "B1/Item/visitBtn;wait 5;click " + Ui + "ScensePreviewPanel(Clone)/OrnamentBtn;wait 1;show;"
            + "click " + orn + "AttainBtn;wait 1;" + getRed + "show;click " + Ui + "OrnamentPanel(Clone)/CloseBtn;wait 150;"
            + "click " + Ui + "ScensePreviewPanel(Clone)/CloseBtn;wait 1;click " + Map + "B1/Item/houseBtn;wait 1;show;" + getRed
            + "click " + Map + "B2/Item/houseBtn;wait 8;show");
        Assert.Contains("panels: MainPanel > MapPanel", s[1]);
        Assert.Contains("B1/Item/nameText: 小木屋", s[1]);
        Assert.Contains("B2/Item/nameText: 农家小院", s[1]);
        // B3 has no name on the map, while B1 and B2 do.
        Assert.DoesNotContain("B3/Item/nameText", s[1]);
        Assert.Contains("panels: MainPanel > MapPanel\n", s[2]);
        // The press on B3 opens nothing, and B1 is counting down below three minutes.
        Assert.Contains("B1/Item/cutDownCoin/Text: 02:", s[2]);
        Assert.Contains("scene: Level1", s[3]);
        Assert.Contains("panels: MainPanel > MapPanel > ScensePreviewPanel > OrnamentPanel", s[3]);
        Assert.Contains("button " + orn + "AttainBtn", s[3]);
        // Once the decoration is attained, its attain button is gone.
        Assert.DoesNotContain("AttainBtn", s[4]);
        Assert.Contains("panels: MainPanel > MapPanel > RedPanel", s[5]);
        Assert.Contains("scene: Level2", s[6]);
        // Level 2's 30 bricks meet 10 and 20 %: its red packet is open.
        Assert.Contains("panels: MainPanel > RedPanel\n", s[6]);
        Assert.Matches("cashBtn/ShowText: 0\\.[1-9]", s[6]);
    }

    [Fact]
    public void LevelUpWhenCoinsAreShortSettingsQaCheatsAndExit()
    {
        // The player starts with no coins and a seeded WeChat name.
        Seed(Simple.key, "{\"GuideNowStep\":15,\"Coin\":0}");
        Seed("GAME_WEIXINDATA", "{\"name\":\"小明\"}");
        // Six income clicks sit between the two level-up attempts, and the QA panel is reopened
        // for each of its items.
        string get = "click " + Ui + "LevelUpPanel(Clone)/getBtn;wait 1;", income = "click " + Main + "incomeBtn;", qa = "click " + Main + "GameQABtn;wait 1;click " + Ui + "GameQA(Clone)/";
        string settings = "click " + Main + "Main/Up/Avatar/AvatarIcon;";
        // Settings closed and opened again within its 0.25 s close animation stays open.
        var s = Play(income + "wait 1;show;" + get + income + income + income + income + income + income + "wait 1;show;" + get
            + settings + "wait 1;click " + Ui + "SettingPanel(Clone)/closeBtn;" + settings + "wait 1;show;click " + Ui + "SettingPanel(Clone)/soundToggle;click " + Ui + "SettingPanel(Clone)/closeBtn;wait 1;"
            + qa + "Item/Btn;wait 1;" + qa + "Item(Clone)/Btn;wait 1;" + qa + "Item(Clone)[14]/Btn;click " + Ui + "BuildPreviewPanel(Clone)/OKBtn;back;show;"
            + "click " + Ui + "ExitPanel(Clone)/sureBtn;show");
        // With too few coins the level-up panel reports the shortage and shows +555.
        Assert.Contains("LevelUpPanel(Clone)/titleText: 金币不足", s[1]);
        Assert.Contains("LevelUpPanel(Clone)/coinText: +555", s[1]);
        Assert.Contains("LevelUpPanel(Clone)/titleText: 金币不足", s[2]);
        Assert.Contains("SettingPanel(Clone)/wcNameText: 小明", s[3]);
        Assert.Matches("SettingPanel\\(Clone\\)/idText: [0-9a-f]{16}", s[3]);
        Assert.Contains("panels: MainPanel > ExitGamePanel", s[4]);
        Assert.Contains("cashBtn/ShowText: 110.00元", s[4]);
        // Five shows in the script would give six pieces. Only five appear because the game ends
        // at the exit confirmation before the last show runs.
        Assert.Equal(5, s.Length);
        string simple = Saved(Simple.key);
        Assert.Contains("\"SoundSwitch\":false", simple);
        Assert.Contains("\"AddCoinFreeRemain\":1", simple);
        Assert.Contains("\"SpeedLevel\":10,", simple);
        // The saved coin count falls between 900 and 1999, followed by a decimal point.
        Assert.Matches("\"Coin\":(9|1[0-9])[0-9]{2}\\.", simple);
    }

    [Fact]
    public void ToolForgingFinishesATool_OpensFragmentRedPackets_SpeedsUp_AndTheChosenToolSetsTheBricks()
    {
        // 595 and the away fragments stay short of 600: only the smith's hammer strokes in the forge finish the tool.
        Seed(Simple.key, "{\"GuideNowStep\":15,\"nowDebris\":595}");
        string build = "click " + Main + "buildBtn;wait 5;";
        // The script reaches level 2, opens the forge, presses the forge and ten-times-speed
        // buttons, collects the tool and opens the tool panel again. It opens a fragment packet,
        // then selects Tool1 twice and uses it.
        var s = Play(ToLevel2 + build + "click " + Tool + "onClickBtn;wait 2;click " + Tool + "tenSpeedBtn;wait 2;show;click " + Tool + "getToolButton;wait 12;show;" + build
            + "show;click " + Tool + "OpenRedBtn;wait 1;click " + Red + "OpenBtn;wait 1;click " + Red + "GetBtn;wait 1;"
            + "click " + Tool + "boxParent/Tool1;click " + Tool + "boxParent/Tool1;click " + Tool + "boxParent/Tool1/useBtn;wait 1;show");
        Assert.Contains("scene: BuildToolScene", s[1]);
        Assert.Contains("panels: MainPanel > BuildToolPanel", s[1]);
        // The forge shows fragments out of 800 and 4 packets left.
        Assert.Matches("debrisText: [0-9]+/800", s[1]);
        Assert.Contains("CoinText_buildTool/Text: 50", s[1]);
        Assert.Contains(Tool + "RemainRedInfo: 4", s[1]);
        Assert.Contains(Tool + "PeopleDir: 点击退出,可让其后台自动打造工作哟!", s[1]);
        // Collecting the tool returns to level 2.
        Assert.Contains("scene: Level2", s[2]);
        Assert.Contains("Tool2/descriptionText: <color=#5983aa>使用中</color>", s[3]);
        Assert.Contains("Tool3/descriptionText: <color=#5983aa>锻造中</color>", s[3]);
        Assert.Contains(Tool + "RemainRedInfo: 4", s[4]);
        Assert.Contains("Tool1/descriptionText: <color=#5983aa>使用中</color>", s[4]);
        // Using Tool1 saves one brick per worker trip and a lock count of 2.
        Assert.Contains("\"WorkerOnceBricks\":1", Saved(Simple.key));
        Assert.Contains("\"lockNum\":2", Saved(Simple.key));
        // The free tool video is marked as given in the daily save.
        Assert.Contains("\"BuildToolIsGiveFreeVideo\":true", Saved("Simple_day_key"));
        // The strokes passed the bar's first red node (20 % of 800): a fifth packet, one of them opened.
        Assert.Contains("\"CollectReds\":5,\"OpenedReds\":1", Saved("BuildTools_Collect"));
    }

    [Fact]
    public void AwayFragmentsThatFinishTheLastToolAreAddedOnce()
    {
        // All but the last tool are unlocked, with 999 fragments saved and a separate away count
        // in the prefs file.
        Seed(Simple.key, "{\"GuideNowStep\":15,\"lockNum\":3,\"nowDebris\":999}");
        Seed("playerprefs", "{\"Simple_MakingLevelkey\":2,\"BuildBackgound_Localkey\":5}");
        Play("click " + Ui + "BuildPreviewPanel(Clone)/OKBtn;click " + Main + "buildBtn;wait 10");
        // Entering the forge adds the away fragments once: the lock count rises to 4 and the away
        // count is reset to 0.
        Assert.Contains("\"lockNum\":4", Saved(Simple.key));
        Assert.Contains("\"BuildBackgound_Localkey\":0", Saved("playerprefs"));
    }
}
