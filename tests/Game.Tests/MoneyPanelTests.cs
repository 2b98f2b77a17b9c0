/*
 * Checks the money features in two ways: withdrawal stages, red packets, sign-in, lottery turns,
 * online time, daily rewards and the share dividend. Host tests seed JSON saves into the test's
 * data folder and start the host through Play, which seeds a Simple save with the guide finished
 * and enters the main screen. They then match what each show printed and what was saved.
 * In-process tests build the managers directly over the same folder, using InitData or SaveGame to
 * set up saves and Engine.Run or Time.Advance to move time.
 */
using System;
using System.IO;
using System.Linq;
using BayatGames.SaveGamePro;
using GameTime;
using UnityEngine;
using Xunit;

/// <summary>The money panels played through the host from the main screen (guide finished), and their rules in-process.</summary>
public class MoneyPanelTests : DataDirTest
{
    const string Main = "UICanvas/Canvas/MainPanel(Clone)/";
    const string Red = "UICanvas/Canvas/RedPanel(Clone)/";
    const string Wd = "UICanvas/Canvas/WithdrawPanel(Clone)/";
    /// <summary>
    /// Today's midnight, in the date format the seeded saves use.
    /// </summary>
    static readonly string Today = DateTime.Now.Date.ToString("yyyy-MM-ddTHH:mm:ss");

    /// <summary>
    /// Writes a save under its key for the host or a manager to read from this test's folder.
    /// </summary>
    void Seed(string key, string json) => File.WriteAllText(Path.Combine(mDataDir, key + ".json"), json);
    string Saved(string key) => File.ReadAllText(Path.Combine(mDataDir, key + ".json"));

    /// <summary>Starts through the WeChat button to the main screen with the guide done, then plays the commands.</summary>
    string Play(string simple, string commands, string server = null)
    {
        // simple goes inside the JSON object after the guide step, so a non-empty value must start
        // with a comma.
        Seed(Simple.key, "{\"GuideNowStep\":20" + simple + "}");
        return HostRun.Play("wait 3;click GameRoot/WexinBtn;wait 8;click UICanvas/Canvas/BuildPreviewPanel(Clone)/OKBtn;" + commands, mDataDir, server);
    }

    [Fact]
    public void WithdrawStageCashesOutThroughWeChatAndLogsIt()
    {
        // Half a yuan in hand, and stage_1's red-packet progress full.
        Seed("WithdrawGameLocalData_Key", "{\"HaveRmb\":0.5}");
        Seed("Withdraw_RedSchdule_key", "{\"stage_1\":1.0}");
        // Player level 2 meets the level condition. WithdrawBtn2 is pressed twice, then once more
        // after the payout, and then the history is opened.
        string o = Play(",\"GameLevel\":2", $"click {Main}SchduleIcon/ClickBtn;wait 1;show;click {Wd}WithdrawBtn2;click {Wd}WithdrawBtn2;wait 2;show;"
            + $"click {Wd}WithdrawBtn2;wait 0.5;show;click {Wd}HistoryBtn;wait 1;show");
        string[] shows = o.Split("> show");
        Assert.Contains("Stages/Stage1/Remain: 剩余1次", shows[1]);
        Assert.Contains("ConditionArea/Condition1: 1.玩家等级达到2级  2/2", shows[1]);
        Assert.Contains("NowRemainSum: 0.50元", shows[1]);
        Assert.Contains("wechat: paid stage_1", o);
        Assert.Contains("WithdrawSuccessPanel(Clone)/RewardValue: 0.30", shows[2]);
        // 0.50 minus 0.30 leaves 0.20 and opens stage 2.
        Assert.Contains("NowRemainSum: 0.20元", shows[2]);
        Assert.Contains("Stages/Stage2/Remain: 剩余1次", shows[2]);
        // 0.20 is too little for the next press.
        Assert.Contains("PublicTip: 余额不足", shows[3]);
        Assert.Contains("GameWithdrawLogPanel(Clone)/Content/Item/Value: 0.30", shows[4]);
        // Both the withdrawn stage and the payout log are saved.
        Assert.Contains("\"stage_1\":{\"IsWithdrawed\":true", Saved(Complex.key));
        Assert.Contains("\"Value\":0.3", Saved("WithdrawLogData_key"));
    }

    [Fact]
    public void RedPacketsFromBubbleUpgradesAndBuildingAddCash()
    {
        // A billion coins pays for nine income upgrades. Red panels come from the air bubble, from
        // the upgrades and from the building, and each is opened and collected.
        string o = Play(",\"Coin\":1000000000", "click UICanvas/AirbubbleCanvas/AirBubble;wait 0.5;show;"
            + $"click {Red}OpenBtn;wait 1;click {Red}GetBtn;wait 1;show;"
            + string.Concat(System.Linq.Enumerable.Repeat($"click {Main}incomeBtn;", 9)) + "wait 1.5;show;"
            + $"click {Red}OpenBtn;wait 1;click {Red}GetBtn;wait 3;show;click {Red}OpenBtn;wait 1;click {Red}GetBtn;wait 1;show");
        string[] shows = o.Split("> show");
        Assert.Contains("panels: MainPanel > RedPanel", shows[1]);
        Assert.Contains("RedPanel(Clone)/HaveRmbValue: 0.00元", shows[1]);
        // The first packet puts between 0.01 and 0.99 yuan on the cash button.
        Assert.Matches(@"cashBtn/ShowText: 0\.(0[1-9]|[1-9]\d)元", shows[2]);
        Assert.Contains("panels: MainPanel > RedPanel", shows[3]);
        Assert.Contains("panels: MainPanel > RedPanel", shows[4]);
        // After the packets more than 0.1 yuan is saved, and stage_1 has progress.
        float cash = Newtonsoft.Json.Linq.JObject.Parse(Saved("WithdrawGameLocalData_Key")).Value<float>("HaveRmb");
        Assert.True(cash > 0.1f, "cash " + cash);
        Assert.Contains("stage_1", Saved("Withdraw_RedSchdule_key"));
    }

    [Fact]
    public void SignInLotteryAndOnlineReward()
    {
        // One lottery turn left today.
        Seed("Simple_day_key", "{\"InitTime\":\"" + Today + "\",\"TurnTimes\":1}");
        // 400 s online today, with the 60 and 300 tiers in state 1 and the later tiers in state 0.
        Seed("OnLine_M_Localkey", "{\"ResetTime\":\"" + Today + "\",\"HadRunTime\":400,\"Dic_GetState\":{\"60\":1,\"300\":1,\"600\":0,\"1200\":0}}");
        const string Sign = "UICanvas/Canvas/SignPanel(Clone)/", Lot = "UICanvas/Canvas/LottryPanel(Clone)/";
        // Signs in with a video and collects its red packet, then claims the online reward the
        // same way. It then spins the lottery until its turns run out.
        string o = Play("", $"click {Main}SigninBtn;wait 1;click {Sign}adGetBtn;wait 1;show;click {Red}GetBtn;wait 1;"
            + $"click {Main}SigninBtn;wait 1;click {Sign}OnLine/ADGetBtn;wait 1;click {Red}GetBtn;wait 1;back;wait 1;"
            + $"click {Main}LuckTableBtn;wait 1;show;click {Lot}turnBtn;wait 3;click {Lot}turnBtn;wait 0.5;show");
        string[] shows = o.Split("> show");
        Assert.Contains("panels: MainPanel > RedPanel", shows[1]);
        // Sign-in and online rewards together raise the saved coins to at least 10500.
        Assert.True(Newtonsoft.Json.Linq.JObject.Parse(Saved(Simple.key)).Value<float>("Coin") >= 10500);
        Assert.Contains("\"SignCount\":1", Saved("Tool_Utils_SignIn"));
        // Both reached online tiers move to state 2.
        Assert.Contains("\"60\":2,\"300\":2", Saved("OnLine_M_Localkey"));
        Assert.Contains("trunTimes: 剩余：1 / 10", shows[2]);
        // With the last turn spent, a further press is refused for today.
        Assert.Contains("trunTimes: 剩余：0 / 10", shows[3]);
        Assert.Contains("PublicTip: 今日次数已耗尽,明天再来吧!", shows[3]);
        // The red packets added cash, so HaveRmb is no longer 0.0.
        Assert.DoesNotContain("\"HaveRmb\":0.0,", Saved("WithdrawGameLocalData_Key"));
    }

    [Fact]
    public void LotteryTurnsComeBackAtMidnightWhileTheGameRuns()
    {
        // Today's turns are spent, and the server's clock stands 20 s before midnight when the game starts.
        var server = new GameServer.Server { Clock = () => DateTime.Now.Date.AddDays(1).AddSeconds(-20).ToUniversalTime() };
        server.Start();
        // No turns left today.
        Seed("Simple_day_key", "{\"InitTime\":\"" + Today + "\",\"TurnTimes\":0}");
        // The 3 + 8 + 1 + 12 s of waiting pass the 20 s to the server's midnight before the
        // lottery is reopened.
        string o = Play("", $"click {Main}LuckTableBtn;wait 1;show;back;wait 12;click {Main}LuckTableBtn;wait 1;show", server.Origin);
        server.Stop();
        string[] shows = o.Split("> show");
        Assert.Contains("trunTimes: 剩余：0 / 10", shows[1]);
        Assert.Contains("trunTimes: 剩余：10 / 10", shows[2]);
    }

    [Fact]
    public void DailyRewardShareSavingsJarCheckInOnlinePanelAndTicker()
    {
        // Every 0.3 tier is already cashed out: its row stays hidden and a video leaves the last tier paid.
        Seed("UIDayReward_key", "{" + string.Join(",", System.Linq.Enumerable.Range(1, 3).Select(i => $"\"mrjl_0.3_{i}\":{{\"WithdrawKey\":\"mrjl_0.3_{i}\",\"IsWithdrawed\":true,\"NowSchdule\":100.0}}")) + "}");
        // Opens the daily reward and plays a video, then visits the share, savings jar, check-in
        // and online panels, pressing back between them.
        string o = Play(",\"GameLevel\":2", $"click {Main}mDayreward/ClickBtn;wait 1;"
            + "click UICanvas/Canvas/EnterDayRewardPanel(Clone)/ShareSchdulePanel(Clone)/VideoBtn;wait 1;show;back;wait 1;"
            + $"click {Main}GameShareEnterBtn;wait 1;show;back;wait 1;click {Main}CunqianguanBtn;wait 1;show;back;wait 1;"
            + $"click {Main}WithdrawSign/WithdrawSignEnterBtn;wait 1;click UICanvas/Canvas/WithdrawSignPanel(Clone)/mItem/WithdrawBtn;wait 0.5;show;back;wait 1;"
            + $"click {Main}OnLineIcon/EnterBtn;wait 1;show");
        string[] shows = o.Split("> show");
        // One of the 20 daily videos has been used.
        Assert.Contains("VideoBtn/Remains: 今日剩余:(19/20)", shows[1]);
        Assert.DoesNotContain("Content/Item(Clone)/SliderText", shows[1]);
        Assert.Contains("\"mrjl_0.3_3\",\"IsWithdrawed\":true", Saved("UIDayReward_key"));
        // The share panel lists the level-2 house with no trophies yet.
        Assert.Contains("GameShareRed(Clone)/mContent/Level2/Item/Text: 农家小院", shows[2]);
        Assert.Contains("GameShareRed(Clone)/RewardCanGets: 分红奖杯:  0", shows[2]);
        Assert.Contains("CunqianguanPanel(Clone)/mPanel/Parent/Item1/remains: 剩余1次", shows[3]);
        // The ticker text is matched anywhere in the output.
        Assert.Contains("Broadcast/Text: 恭喜", o);
        Assert.Contains("mItem/SliderText: 0/3", shows[4]);
        // With 0 of 3 check-ins, the withdrawal is refused.
        Assert.Contains("PublicTip: 打卡次数不足", shows[4]);
        Assert.Contains("OnLineGetRmbPanel(Clone)/Condition1: 0/30", shows[5]);
    }

    [Fact]
    public void DailyRewardRowsRiseWithAVideoAndAFullRowCashesOutThroughWeChat()
    {
        // The 0.3 row is full and one video is left today.
        Seed("UIDayReward_key", "{\"mrjl_0.3_1\":{\"WithdrawKey\":\"mrjl_0.3_1\",\"NowSchdule\":100.0}}");
        // Nineteen videos watched, and one left for today.
        Seed("ShareRedSchduleData_LocalCommonDataKey", "{\"Videos\":19,\"MDaydata\":{\"LastUpdateTime\":\"" + Today + "\",\"RemainVideos\":1}}");
        const string Day = "UICanvas/Canvas/EnterDayRewardPanel(Clone)/ShareSchdulePanel(Clone)/";
        // Opens the daily reward and presses NoBtn on the row indexed [1], then YesBtn on the full
        // first row, then the video button twice.
        string o = Play("", $"click {Main}mDayreward/ClickBtn;wait 1;show;click {Day}Content/Item(Clone)[1]/NoBtn;show;"
            + $"click {Day}Content/Item(Clone)/YesBtn;wait 1;show;back;wait 1;click {Day}VideoBtn;wait 1;show;click {Day}VideoBtn;show");
        string[] shows = o.Split("> show");
        // The full 0.3 row shows 100% and offers YesBtn, and the row indexed [3] is the 2-yuan
        // one.
        Assert.Contains(Day + "Content/Item(Clone)/SliderText: 100%", shows[1]);
        Assert.Contains("button " + Day + "Content/Item(Clone)/YesBtn", shows[1]);
        Assert.Contains(Day + "Content/Item(Clone)[3]/RmbText: 2元", shows[1]);
        // No template row appears anywhere in the output.
        Assert.DoesNotContain("Template", o);
        // Pressing NoBtn on a row that is not full only shows a tip.
        Assert.Contains("PublicTip: 未达到领取条件", shows[2]);
        // The full row pays 0.30 yuan through WeChat.
        Assert.Contains("wechat: paid mrjl_0.3_1\n", o);
        Assert.Contains("WithdrawSuccessPanel(Clone)/RewardValue: 0.30", shows[3]);
        // A video raises each row within its table band: 0.3 (now its second tier) by 10-15, 2 by 3-4.5.
        Assert.Matches(@"Content/Item\(Clone\)/SliderText: 1[0-5]\.\d\d%", shows[4]);
        Assert.Matches(@"Content/Item\(Clone\)\[3\]/SliderText: [34]\.\d\d%", shows[4]);
        // The second video finds none left today.
        Assert.Contains("PublicTip: 今日视频次数已经用完,请明日再来", shows[5]);
        Assert.Contains("\"mrjl_0.3_1\":{\"WithdrawKey\":\"mrjl_0.3_1\",\"IsWithdrawed\":true", Saved("UIDayReward_key"));
    }

    [Fact]
    public void FinishedBuildingGivesShareDividend()
    {
        // 70 s lets the house finish on its own; GetBtn then collects the level-1 share reward.
        string o = Play("", "wait 70;show;click UICanvas/Canvas/GuideModelV1(Clone)/Level1/Item/GetBtn;wait 3;show");
        string[] shows = o.Split("> show");
        Assert.Contains("panels: MainPanel > WinPanel > GameShareRed", shows[1]);
        // 10 of 199 yuan in hand.
        Assert.Contains("GameShareRed(Clone)/HaveRmb: 10/199元", shows[2]);
        Assert.Contains("\"1\":3,\"2\":1", Saved("GameShareRedData_key"));
    }

    /// <summary>Loads the saves of this test's folder as the game does at start.</summary>
    static void InitData()
    {
        // Loads the folder's saves, clears two singletons so they reload from them, and
        // initialises the config.
        GameDataMgr.Init();
        Singlton<Withdraw_RedSchduleMgr>.SetInstance(null);
        Singlton<Withdraw_StageData>.SetInstance(null);
        Singlton<WithdrawRedSchduleConfig>.Instance.Init();
    }

    [Fact]
    public void WithdrawConditionsAndRemainingTries()
    {
        InitData();
        var data = Singlton<WithdrawPanel_Data>.Instance;
        var red = Singlton<Withdraw_RedSchduleMgr>.Instance;
        // Stage 1 is the 0.3-yuan withdrawal, with one try left.
        var stage1 = Singlton<Withdraw_StageData>.Instance.GetStageCondition(data.GetWithdrawKey(0.3f));
        Assert.Equal("stage_1", red.GetNowWithrawKey);
        Assert.Equal(1, data.Remains(0.3f));
        Assert.False(stage1.IsCompleteCondition());
        // Reaching player level 2 is not enough on its own.
        stage1.UpdateNowValue(Withdraw_StageData.StageContidionType.PlayerLevel, 2);
        Assert.False(stage1.IsCompleteCondition());
        // Each red packet adds a step from the table for its progress band, up to 100%.
        red.AutoAddRedSchdule(out float from, out float to);
        // The first packet starts from 0 and adds between 0.08 and 0.12.
        Assert.True(from == 0 && to >= 0.08f && to < 0.12f, to.ToString());
        // A hundred more packets reach the 100% cap, which completes the conditions.
        for (int i = 0; i < 100; i++) red.AutoAddRedSchdule(out _, out _);
        Assert.Equal(1f, red.GetRedSchdule("stage_1"));
        Assert.True(stage1.IsCompleteCondition());
        // Cashing out uses up the try and moves on to stage_2 at zero.
        data.WithdrawSucc("stage_1");
        Assert.Equal(0, data.Remains(0.3f));
        Assert.Equal("stage_2", red.GetNowWithrawKey);
        Assert.Equal(0f, red.GetRedSchdule("stage_2"));
        // Common tiers: 100 yuan needs 100 videos, and 150 waits for 100.
        var common = new Withdraw_CommonData.Withdraw_CommonData_100(100);
        // 99 of the 100 videos show as progress; the hundredth completes the tier, after which
        // GetDir gives null.
        for (int i = 0; i < 99; i++) common.UpdateData();
        Assert.Equal("1.观看100次视频  99/100", common.GetDir()[1]);
        common.UpdateData();
        Assert.Null(common.GetDir());
        // Reloading from the saves keeps stage_1 withdrawn and the 100 tier complete.
        InitData();
        Assert.True(Singlton<WithdrawPanel_Data>.Instance.IsHadWithraw("stage_1"));
        Assert.True(new Withdraw_CommonData.Withdraw_CommonData_100(100).mData.IsCompletAll);
    }

    [Fact]
    public void SignInCountsTodayOnce()
    {
        var mgr = new SignInItemMgr();
        // On a fresh folder, today is sign-in day 1 and not yet signed.
        Assert.Equal(1, mgr.TodaySignIndex);
        Assert.False(mgr.TodayIsHadSign.Value);
        mgr.ClickIndex.Value = 2;
        Assert.True(mgr.TodayIsHadSign.Value);
        mgr.ClickIndex.Value = 1;
        Assert.Equal(1, mgr.UpdateSignItem.Value);
        // A new manager over the same saves reads day 1 as signed.
        var reloaded = new SignInItemMgr();
        Assert.Equal((1, true), (reloaded.TodaySignIndex, reloaded.TodayIsHadSign.Value));
    }

    [Fact]
    public void CheckInStaysOnTheLastTaskWhenAllFifteenAreDone()
    {
        // The constructor writes the check-in save; it is then loaded, set to task 15 with a
        // nowValue of 1000, and saved back.
        new WithdrawSignDataMgr();
        var data = SaveGame.Load<WithdrawSignDataMgr.Data>(WithdrawSignDataMgr.LocalKey);
        data.UnLockTask = 15;
        data.mDic_config[15].nowValue = 1000;
        SaveGame.Save(WithdrawSignDataMgr.LocalKey, data);
        Time.Advance(86400); // the next day
        // A day later the index stays at 15 rather than moving past the last task.
        Assert.Equal(15, new WithdrawSignDataMgr().NowDaysIndex);
    }

    [Fact]
    public void LotteryTurnsResetEachDay()
    {
        DateTime today = GameClock.NowTime.GetTimeSpan_day();
        // An InitTime of today keeps the 0 turns.
        SaveGame.Save("Simple_day_key", new SimpleData_Day { InitTime = today, TurnTimes = 0 });
        Assert.Equal(0, new Simple_Day().Data.TurnTimes);
        // Another InitTime, here the next day, resets the turns to 10.
        SaveGame.Save("Simple_day_key", new SimpleData_Day { InitTime = today.AddDays(1), TurnTimes = 0 });
        Assert.Equal(10, new Simple_Day().Data.TurnTimes);
    }

    [Fact]
    public void OnlineTimeCountsAtMostAnHourADay()
    {
        // 10 s short of an hour.
        SaveGame.Save(OnLineGetRmbMgr.DataKey, new OnLineGetRmbMgr.Data { TodayStartTime = GameClock.NowTime, TodayRunSeconds = 3590 });
        var mgr = new OnLineGetRmbMgr();
        // 30 s more would make 3620, but today's count stops at 3600, which alone does not reach
        // the target.
        Engine.Run(30);
        Assert.Equal(3600, mgr.mData.TodayRunSeconds);
        Assert.False(mgr.IsArriveTarget);
        // Another day moves the hour into the total and starts again from zero.
        SaveGame.Save(OnLineGetRmbMgr.DataKey, new OnLineGetRmbMgr.Data { TodayStartTime = GameClock.NowTime.AddDays(1), TodayRunSeconds = 3600, LastDayRunAllSeconds = 25200 });
        mgr = new OnLineGetRmbMgr();
        Assert.Equal((28800, 0), (mgr.AllRunSeconds, mgr.mData.TodayRunSeconds));
        // A total of 28800 s meets the target.
        Assert.True(mgr.IsArriveTarget);
    }
}
