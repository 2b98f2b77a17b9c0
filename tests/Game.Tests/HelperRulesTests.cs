/*
 * Checks the game's helper routines in-process. These cover day cutting and clock formatting on
 * DateTime and seconds, the SignIn counter of sign-in days, the parse extensions that turn bad
 * input into zero, a Text counting animation, a skin swap and a coin flight. SignIn keeps its
 * count in a save, so a second instance in the same test reads what the first wrote. The animation
 * tests move time with Engine.Run.
 */
using System;
using System.IO;
using Tool.Utils.Sign;
using UnityEngine;
using Xunit;

/// <summary>Rules of the game's helpers: day and time arithmetic, the 7-day sign-in, parse failures.</summary>
public class HelperRulesTests : DataDirTest
{
    /// <summary>
    /// One minute before midnight, so adding a minute or two lands on the next day.
    /// </summary>
    static readonly DateTime Day1 = new DateTime(2024, 3, 5, 23, 59, 0);

    [Fact]
    public void DayArithmeticCutsAtMidnight()
    {
        // GetTimeSpan_day gives midnight of the same date.
        Assert.Equal(new DateTime(2024, 3, 5), Day1.GetTimeSpan_day());
        Assert.True(Day1.IsSameDay(new DateTime(2024, 3, 5, 0, 0, 1)));
        Assert.False(Day1.IsSameDay(Day1.AddMinutes(2)));
        Assert.Equal(1, (Day1.AddMinutes(2).GetTimeSpan_day() - Day1.GetTimeSpan_day()).TotalDays);
    }

    [Fact]
    public void SecondsFormatAsClockFields()
    {
        // 3725 s is 1 h 2 min 5 s; with two fields the hours fold into the minutes as 62.
        Assert.Equal("01:02:05", TimeExtension.Second_TransFrom_Math(3725, 3));
        Assert.Equal("62:05", 3725.Second_TransFrom_Math(2));
        Assert.Equal("02:59", 179.Second_TransFrom_Math(2));
        // A negative count shows as zero.
        Assert.Equal("00:00", TimeExtension.Second_TransFrom_Math(-5, 2));
        // The bool overload writes each field with its unit instead of colons.
        Assert.Equal("01时02分05秒", TimeExtension.Second_TransFrom_Math(3725, true, 3));
    }

    [Fact]
    public void SignInCountsOneDayPerDayAndLoopsAfterSeven()
    {
        // Seven days that start over after the last.
        var sign = new SignIn(true, 7);
        Assert.Equal((1, false), sign.GetSignInfo_order(Day1));
        sign.AddSignIn(Day1);
        // A second sign-in earlier on the same day does not add a day.
        sign.AddSignIn(Day1.AddMinutes(-30));
        Assert.Equal((1, true), sign.GetSignInfo_order(Day1));
        // A new day (one minute later, past midnight) opens day 2; a missed day does not reset.
        Assert.Equal((2, false), sign.GetSignInfo_order(Day1.AddMinutes(1)));
        Assert.Equal((2, false), sign.GetSignInfo_order(Day1.AddDays(5)));
        // Signing each of the next six days reaches day 7, and the day after loops back to 1.
        for (int i = 1; i < 7; i++) sign.AddSignIn(Day1.AddDays(i));
        Assert.Equal((7, true), sign.GetSignInfo_order(Day1.AddDays(6)));
        Assert.Equal((1, false), sign.GetSignInfo_order(Day1.AddDays(7)));
        // Saved: a new instance reads the same count; a clock set back counts as signed.
        var reloaded = new SignIn(true, 7);
        Assert.Equal((7, true), reloaded.GetSignInfo_order(Day1.AddDays(6)));
        Assert.Equal((7, true), reloaded.GetSignInfo_order(Day1));
    }

    [Fact]
    public void SignInWithoutLoopStopsAtLastDay()
    {
        // Without looping the count stops at 2 days, so a third sign-in and a later day still give
        // day 2, signed.
        var sign = new SignIn(false, 2);
        sign.AddSignIn(Day1);
        sign.AddSignIn(Day1.AddDays(1));
        sign.AddSignIn(Day1.AddDays(2));
        Assert.Equal((2, true), sign.GetSignInfo_order(Day1.AddDays(3)));
    }

    [Fact]
    public void ParseFailuresGiveZero()
    {
        Assert.Equal(0, TryParseExtension.TryParseInt(null));
        Assert.Equal(0, "".TryParseInt());
        // A decimal is not an int and gives 0, while spaces around the digits are accepted.
        Assert.Equal(0, "3.7".TryParseInt());
        Assert.Equal(12, " 12 ".TryParseInt());
        Assert.Equal(0f, "abc".TryParseFloat());
        Assert.Equal(2.5f, "2.5".TryParseFloat());
        // An unreadable double gives 0 as well; the qualified calls use the Tool.Extension class
        // of the same name.
        Assert.Equal(0d, Tool.Extension.TryParseExtension.TryParseDouble("1e400x"));
        Assert.Equal(0.35f, Tool.Extension.TryParseExtension.TryParseFloat("0.35"));
        // GetFloat(1) rounds to one decimal, so 2.46 gives 2.5.
        Assert.Equal(2.5f, 2.46f.GetFloat(1));
    }

    [Fact]
    public void TextJumpCountsOverItsDurationThenCallsBack()
    {
        var text = new GameObject("Text").AddComponent<UnityEngine.UI.Text>();
        bool done = false;
        // Counts from 0 to 10 over 1 s; running 1.1 s leaves time for the last step and the
        // callback.
        text.TextJump(0, 10, 1, () => done = true);
        Engine.Run(1.1f);
        Assert.Equal(("10", true), (text.text, done));
    }

    [Fact]
    public void ChangingThePlayersSkinTwiceLeavesOneSet()
    {
        // Builds a player with a Zhuanshen child and a Rig holding one skinned Body, and a source
        // holding one skinned Coat.
        var player = new GameObject("Player").transform;
        new GameObject("Zhuanshen").transform.SetParent(player);
        var rig = new GameObject("Rig").transform;
        rig.SetParent(player);
        new GameObject("Body").AddComponent<SkinnedMeshRenderer>().transform.SetParent(rig);
        var source = new GameObject("Skin").transform;
        new GameObject("Coat").AddComponent<SkinnedMeshRenderer>().transform.SetParent(source);
        ChangeSkinTools.ChangeSkinPlayer(player, source);
        ChangeSkinTools.ChangeSkinPlayer(player, source);
        // After two swaps the rig holds one renderer, so each swap replaces the last set instead
        // of adding to it.
        Assert.Single(rig.GetComponentsInChildren<SkinnedMeshRenderer>());
    }

    [Fact]
    public void CoinFlightLandsWithinItsReportedDurationAndStopsSpinning()
    {
        var coins = new System.Collections.Generic.List<Transform>();
        for (int i = 0; i < 10; i++) coins.Add(new GameObject("Coin").transform);
        bool done = false;
        // Ten coins fly from the origin to (100, 100, 100), and the call reports how long the
        // flight takes.
        Tool.Utils.Animation.AnimationOnScripts.CoinFlyAni_UI(coins, Vector3.zero, Vector3.one * 100, out _, out float duration, _ => { }, () => done = true);
        // 0.2 s past that duration the completion callback must have run.
        Engine.Run(duration + 0.2f);
        Assert.True(done);
        // The last coin's y rotation must stay the same over the next 0.5 s.
        float landed = coins[9].eulerAngles.y;
        Engine.Run(0.5f);
        Assert.Equal(landed, coins[9].eulerAngles.y);
    }
}
