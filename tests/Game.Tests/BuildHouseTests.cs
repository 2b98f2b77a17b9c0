/*
 * Checks the house-building rules in two ways. Host tests start the built game as a child process
 * through HostRun.Play, giving it a semicolon-separated script of waits, clicks, taps and shows.
 * They then search what each show printed and the JSON saves left in the test's own data folder.
 * In-process tests call GameDataMgr.Init to load saves from that same folder and then drive the
 * game's managers directly, clearing singletons where a fresh instance is needed and moving time
 * with Engine.Run or Engine.Frame. Several host tests seed a Simple save with a guide step first,
 * so the run does not begin as a brand-new player.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>Building a house: played through the host to WinPanel and the next level, and its rules in-process.</summary>
public class BuildHouseTests : DataDirTest
{
    const string Main = "UICanvas/Canvas/MainPanel(Clone)/";
    /// <summary>
    /// Saves land in the data folder as one JSON file per key, so reading key plus ".json" shows
    /// what the game wrote.
    /// </summary>
    string Saved(string key) => File.ReadAllText(Path.Combine(mDataDir, key + ".json"));

    [Fact]
    public void NewPlayerBuildsTheFirstHouseToWinPanelAndGoesOnToLevel2()
    {
        // A first-time player with no seeded save logs in through the WeChat button, accepts the
        // build preview and waits while the house goes up. The player then closes the share panel
        // over WinPanel and presses next level, and each show prints the screen at that point.
        string o = HostRun.Play("wait 3;click GameRoot/WexinBtn;wait 6;show;click UICanvas/Canvas/BuildPreviewPanel(Clone)/OKBtn;wait 6;show;wait 25;show;"
            + "click UICanvas/Canvas/GameShareRed(Clone)/CloseBtn;wait 3;show;click UICanvas/Canvas/WinPanel(Clone)/nextLevelBtn;wait 6;show", mDataDir);
        // Splitting on "> show" leaves index 0 as the output before the first show and index n as
        // what the nth show printed, up to the next one.
        string[] shows = o.Split("> show");
        Assert.Contains("panels: MainPanel > GuidePanel > BuildPreviewPanel", shows[1]);
        // 1 to 29 out of 30 means the build has started but is not finished at the second show.
        Assert.Matches(@"BrickRemainInfo: ([1-9]|[12]\d)/30", shows[2]);
        Assert.Contains("panels: MainPanel > WinPanel > GameShareRed", shows[3]);
        Assert.Contains("WinPanel(Clone)/BuildName: 小木屋", shows[4]);
        Assert.Contains("scene: Level2", shows[5]);
        Assert.Contains(Main + "LevelInfoText: 第2关", shows[5]);
        Assert.Contains("\"Simple_MakingLevelkey\":2", Saved("playerprefs"));
        // The building with key 1 is marked complete in the Complex save.
        Assert.True(JObject.Parse(Saved(Complex.key)).SelectToken("mDic_BuildingInfo.1.IsCompleted").Value<bool>());
    }

    [Fact]
    public void UpgradesCostTheirCoinsUntilShortThenTemporaryWorkersCoolDown()
    {
        // The Simple save is seeded with guide step 15 before the host starts, so this run does
        // not begin as a new player.
        File.WriteAllText(Path.Combine(mDataDir, Simple.key + ".json"), "{\"GuideNowStep\":15}");
        // Upgrades income, workers and speed once each, then tries income again without enough
        // coins. It closes the LevelUpPanel that reports this, takes the free temporary workers
        // and reopens their panel to read the cooldown.
        string o = HostRun.Play($"wait 3;click GameRoot/WexinBtn;wait 8;click UICanvas/Canvas/BuildPreviewPanel(Clone)/OKBtn;click {Main}incomeBtn;click {Main}wokerBtn;"
            + $"click {Main}speedBtn;show;click {Main}incomeBtn;show;click UICanvas/Canvas/LevelUpPanel(Clone)/closeBtn;wait 1;click {Main}TemproraryBtn;wait 1;"
            + $"click UICanvas/Canvas/TemporaryPanel(Clone)/freeBtn;wait 3;click {Main}TemproraryBtn;wait 1;show", mDataDir);
        string[] shows = o.Split("> show");
        // Each upgrade moved its level to 2 and its button to the level-2 cost that is also
        // checked in-process below. 130 coins remain after paying the level-1 costs of 100, 150
        // and 120.
        foreach (var lv in new[] { "incomeLv: Lv.2", "wokerLv: Lv.2", "speedLv: Lv.2", "incomeBtn: 172.00", "wokerBtn: 245.00", "speedBtn: 203.00", "coinText: 130.00" })
            Assert.Contains(Main + lv, shows[1]);
        Assert.Contains("panels: MainPanel > LevelUpPanel", shows[2]);
        // The second income upgrade is refused with a too-few-coins title, and income stays at
        // level 2.
        Assert.Contains("LevelUpPanel(Clone)/titleText: 金币不足", shows[2]);
        Assert.Contains(Main + "incomeLv: Lv.2", shows[2]);
        // About 4 s after the free workers were taken, the cooldown shows between 02:50 and 02:59.
        Assert.Matches(@"CountDownText: 02:5\d", shows[3]);
        // The free use is written to the TemporaryUIBtnKey save as a remaining count of 99.
        Assert.Contains("\"DayRemainTimes\":99", Saved("TemporaryUIBtnKey"));
    }

    [Fact]
    public void TappingTheScreenSpeedsUpTheWorkers()
    {
        File.WriteAllText(Path.Combine(mDataDir, Simple.key + ".json"), "{\"GuideNowStep\":15}");
        // Eight taps half a second apart give about 4 s of tapping after the build preview is
        // closed.
        string taps = string.Concat(System.Linq.Enumerable.Repeat("tap;wait 0.5;", 8));
        string o = HostRun.Play($"wait 3;click GameRoot/WexinBtn;wait 8;click UICanvas/Canvas/BuildPreviewPanel(Clone)/CloseBtn;wait 3;{taps}show", mDataDir);
        // Without taps the workers have laid 8 of the 30 bricks by then.
        Assert.Matches(@"BrickRemainInfo: (2\d|30)/30", o);
    }

    [Fact]
    public void CoinBuffDoublesBrickCoinsKeepsItsCountdownOverARestartAndASecondVideoAddsTenMinutesAndTheSecondButtonThirty()
    {
        File.WriteAllText(Path.Combine(mDataDir, Simple.key + ".json"), "{\"GuideNowStep\":15}");
        // Enter logs in and accepts the build preview; both host runs below start with it and
        // share one data folder.
        const string Enter = "wait 3;click GameRoot/WexinBtn;wait 8;click UICanvas/Canvas/BuildPreviewPanel(Clone)/OKBtn;", Buff = Main + "CoinBuff/";
        // The first run, without GAME_TEST_MODEL set, reads the brick coin text, takes the
        // 5-minute buff on ClickBtn1 and reads the text again 2 s later.
        string[] s = HostRun.Play(Enter + $"wait 4;show;click {Buff}ClickBtn1;wait 2;show", mDataDir).Split("> show");
        Assert.Contains($"button {Buff}ClickBtn1: 5分钟", s[1]);
        // The optional index allows numbered CoinText objects, and the newline makes the value
        // exactly 5 rather than, say, 50.
        Assert.Matches(@"CoinText(\[\d+\])?/Text: 5\n", s[1]);
        Assert.Contains($"{Buff}ClickBtn1/CountTime1TextBg/Text: 04:58", s[2]);
        // With the buff running a brick pays 10, double the 5 shown before.
        Assert.Matches(@"CoinText(\[\d+\])?/Text: 10\n", s[2]);
        Assert.DoesNotMatch(@"CoinText(\[\d+\])?/Text: 5\n", s[2]);
        // After a restart (ads on) the countdown goes on from the saved start; a second video while it runs adds 10 minutes,
        // a video on the second button 30 more.
        string o = HostRun.Play(Enter + $"wait 5;show;click {Buff}ClickBtn1;wait 1;show;click {Buff}ClickBtn2;wait 1;show", mDataDir, null, ("GAME_TEST_MODEL", "false"));
        s = o.Split("> show");
        // The first run's buff is still counting after the restart, with under 5 minutes left.
        Assert.Matches(@"CoinBuff/ClickBtn1/CountTime1TextBg/Text: 0[0-4]:\d\d\n", s[1]);
        // Before the second video, no countdown of ClickBtn2 is printed.
        Assert.DoesNotContain("ClickBtn2", s[1]);
        Assert.Contains("ad: reward double_gold_video\n", s[1]);
        // After the second video the printed countdown is ClickBtn2's, between 10:00 and 14:59.
        Assert.Matches(@"ClickBtn2/CountTime2/Text: 1[0-4]:\d\d\n", s[2]);
        Assert.Contains("ad: reward double_gold_video\n", s[2]);
        // The 30 minutes from ClickBtn2 bring the countdown to between 40:00 and 44:59.
        Assert.Matches(@"ClickBtn2/CountTime2/Text: 4[0-4]:\d\d\n", s[3]);
        // 2700 s is the 45 minutes of 5 + 10 + 30, saved as the buff's duration.
        Assert.Contains("\"DurationTime\":2700,\"mBuffType\":3", Saved("VideoCoinBuff_Localkey"));
    }

    [Fact]
    public void UpgradeCostsFollowTheCoinTableUpToLevel200()
    {
        // Loads saves from this test's empty data folder, so the upgrade levels are at their
        // defaults.
        GameDataMgr.Init();
        var data = GameDataMgr.Simple.Data;
        var coins = Singlton<GetDataMgr>.Instance;
        // Default levels cost 100, 150 and 120 to upgrade income, workers and speed.
        Assert.Equal((100, 150, 120), (coins.IncomeUpgrade(), coins.WokerUpgrade(), coins.SpeedUpgrade()));
        // Raising the levels in the save data changes the next costs returned.
        data.IncomeLevel = data.WokerLevel = data.SpeedLevel = 2;
        Assert.Equal((172, 245, 203), (coins.IncomeUpgrade(), coins.WokerUpgrade(), coins.SpeedUpgrade()));
        data.IncomeLevel = data.WokerLevel = 500;
        Assert.Equal((487252, 610085), (coins.IncomeUpgrade(), coins.WokerUpgrade()));
    }

    [Fact]
    public void EveryLayoutsProgressMeetsEachTenthForItsRedPacketsAndTheDecorationAt60()
    {
        GameDataMgr.Init();
        // Checks every layout from level 1 to level 25.
        for (int level = 1; level <= 25; level++)
        {
            int count = MapDataGet.GetData(level).BrickCounts;
            var met = new System.Collections.Generic.HashSet<int>();
            for (int bricks = 1; bricks <= count; bricks++)
            {
                // As GameBuildingMgr.UpdateBuildSchdule computes it.
                float schdule = (float)bricks / (float)count;
                // The cast truncates. With 7 bricks the values would be 14, 28, 42, 57, 71, 85 and
                // 100, so such a layout would fail on 10.
                met.Add((int)(schdule * 100));
            }
            // Each of 10 through 90 must be reached exactly by some brick count, and this includes
            // the 60 of the decoration.
            for (int tenth = 10; tenth <= 90; tenth += 10)
                Assert.True(met.Contains(tenth), $"level {level} ({count} bricks) skips {tenth}");
        }
    }

    [Fact]
    public void BuildProgressReachesAHundredOnce()
    {
        GameDataMgr.Init();
        GamePrefabsData.Init();
        // A Main Camera object with a CameraManager, for the camera turn on completion.
        new GameObject("Main Camera").AddComponent<CameraManager>();
        // What GameInit does 0.2 s after login; completion turns the camera and speeds the workers home.
        typeof(MainGame).GetMethod("InitWokerSpeedValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(MainGame.Instance, null);
        // Gives a fresh GameBuildingMgr rather than one left by an earlier test in this process.
        Singlton<GameBuildingMgr>.SetInstance(null);
        var building = Singlton<GameBuildingMgr>.Instance;
        int hundreds = 0, completes = 0;
        // Counts how often progress reaches 100 and how often completion is signalled.
        building.BuildingSchdule.Where(v => v == 100).Subscribe(_ => hundreds++);
        MainGame.Instance.IsCompleteBuild.Where(v => v).Subscribe(_ => completes++);
        int all = MapDataGet.GetData(1).BrickCounts;
        // Lays each brick of level 1 in order; logging the last brick a second time must not
        // report 100 or completion again.
        for (int i = 0; i < all; i++) building.LogBuildingBrickIndex(1, i);
        building.LogBuildingBrickIndex(1, all - 1);
        Assert.Equal((1, 1), (hundreds, completes));
        // Completion moved the making level on to 2 and saved building 1 as complete, which a new
        // Complex reads back from the save.
        Assert.Equal(2, GameDataMgr.Simple.MakingLevel);
        Assert.True(new Complex().Data.mDic_BuildingInfo[1].IsCompleted);
    }

    [Fact]
    public void CameraOfALevelPastItsGradeTableIsStillTilted()
    {
        GameDataMgr.Init();
        // Level 32 lies past the levels of the camera's grade table.
        MainGame.Instance.MakingLevel.Value = 32;
        var camera = new GameObject("Main Camera");
        camera.transform.SetParent(new GameObject("CameraRoot").transform);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraManager>();
        // The 0.1 s run lets CameraManager start and place its parent.
        Engine.Run(0.1f);
        // The CameraRoot parent is turned 15 degrees about y.
        Assert.Equal(15f, camera.transform.parent.eulerAngles.y, 0.01f);
        // Destroyed so later tests in this process find no stray camera.
        UnityEngine.Object.Destroy(camera.transform.parent.gameObject);
    }

    [Fact]
    public void EachSupermanLeavesOnceAndStopLogicSendsAllInUseBackToThePool()
    {
        GameDataMgr.Init();
        new GameObject("BrickPilePoint1");
        // A fresh MainGame with no supermen in use.
        Singlton<MainGame>.SetInstance(null);
        var game = MainGame.Instance;
        // Supermen on screen are the active Animators whose root is a Superman clone.
        int Flying() => UnityEngine.Object.FindObjectsOfType<Animator>().Count(a => a.transform.root.name == "Superman(Clone)" && a.gameObject.activeInHierarchy);
        // A superman that left as the build completed, taken again from the pool, flies its whole new run.
        game.VideoShowSuperMan(1, 1f);
        // Completion sends the 1-second superman away, and the flag is cleared before the next
        // request.
        game.IsCompleteBuild.Value = true;
        game.IsCompleteBuild.Value = false;
        Engine.Run(1.5f);
        // After 1.5 s a new 10-second request takes that superman from the pool; 2 s later it must
        // still be flying, and be the only one.
        game.VideoShowSuperMan(1, 10f);
        Engine.Run(2);
        Assert.Equal(1, Flying());
        game.CleanAllUsingSuperman();
        // Stop logic sends off every superman in use, new or taken from the pool.
        for (int round = 0; round < 2; round++)
        {
            game.VideoShowSuperMan(1, 10f);
            game.VideoShowSuperMan(1, 10f);
            Assert.Equal(2, Flying());
            game.CleanAllUsingSuperman();
            Assert.Equal(0, Flying());
        }
        // Their fly-off timers do not pool them a second time.
        Engine.Run(1.5f);
        // Three requests must put three supermen on screen. If one sat in the pool twice, two
        // requests would get the same object.
        for (int i = 0; i < 3; i++) game.VideoShowSuperMan(1, 10f);
        Assert.Equal(3, Flying());
        game.CleanAllUsingSuperman();
    }

    [Fact]
    public void RestoringMoreBricksThanRemainGivesThoseThatRemain()
    {
        GameDataMgr.Init();
        var bricks = new BrickMgr();
        bricks.Init(1);
        // Level 1 has 30 bricks, so asking for 35 gives 30 and leaves none.
        Assert.Equal(30, bricks.GetRecoverBuildingGetBrick(35).Count);
        Assert.Equal(0, bricks.RemainAllBricks.Value);
    }

    [Fact]
    public void APileThatTheLevelLacksHasNoPathsAndIgnoresSubtractShowAndReset()
    {
        GameDataMgr.Init();
        // Level 1 has no pile 2, so it has 0 paths for it.
        Assert.Equal(0, MapDataGet.GetData(1).GetBrickPileMovePaths(2));
        // The test passes if these calls on the missing pile throw nothing.
        var pile = new BrickPile(2);
        pile.Sub(1);
        pile.Show();
        pile.CheckPos();
    }

    [Fact]
    public void ASkinChosenAfterAWorkerLeftMakesNoSkinForIt()
    {
        GameDataMgr.Init();
        typeof(MainGame).GetMethod("InitWokerSpeedValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(MainGame.Instance, null);
        MainGame.Instance.UpdateWorkerOnceMoveBricks(1);
        // A worker from Resources: one frame runs its start-up, then it is destroyed and a second
        // frame lets the destruction take effect.
        var worker = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Worker/Worker"));
        Engine.Frame();
        UnityEngine.Object.Destroy(worker);
        Engine.Frame();
        // The skinned renderers left once the worker is gone.
        int skins = UnityEngine.Object.FindObjectsOfType<SkinnedMeshRenderer>().Length;
        // Switching the skin and back must make no renderer for the destroyed worker.
        MainGame.Instance.UsingSkipType.Value = SkipMgr.SkipType.DianWan;
        MainGame.Instance.UsingSkipType.Value = SkipMgr.SkipType.Default;
        Assert.Equal(skins, UnityEngine.Object.FindObjectsOfType<SkinnedMeshRenderer>().Length);
    }
}
