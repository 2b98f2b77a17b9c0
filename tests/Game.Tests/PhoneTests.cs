using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The phone bridge with ads on: a rewarded video from the main screen, a cash-out through WeChat paid once, Settings' WeChat name and Android id.</summary>
public class PhoneTests
{
    const string Enter = "wait 3;click GameRoot/WexinBtn;wait 6;";
    static readonly (string, string) AdsOn = ("GAME_TEST_MODEL", "false");

    /// <summary>A player past the guide: a first start, then fields of its save changed (file, field, value).</summary>
    static string ReturningPlayer(params (string, string, object)[] changes)
    {
        string data = HostRun.NewDataDir();
        HostRun.Play(Enter, data, null, AdsOn);
        foreach (var (file, field, value) in changes)
        {
            var json = (JObject)Saved(data, file);
            json[field] = JToken.FromObject(value);
            File.WriteAllText(Path.Combine(data, file + ".json"), json.ToString());
        }
        return data;
    }

    static JToken Saved(string data, string file) => JToken.Parse(File.ReadAllText(Path.Combine(data, file + ".json")));

    static string CopyOf(string data)
    {
        string copy = HostRun.NewDataDir();
        foreach (var file in Directory.GetFiles(data)) File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
        return copy;
    }

    [Fact]
    public void ToastIsMadeOnThePhonesUiThread()
    {
        AndroidToast.Toast("已复制", AndroidToast.eToastType.eShort);
        Assert.Contains("已复制", Android.Toast.Shown);
    }

    [Fact]
    public void RewardedVideoGoesThroughTheAdAndGivesTheBuff()
    {
        string data = ReturningPlayer(("GameData_Simple_key1", "GuideNowStep", 15), ("GameData_Simple_key1", "IsGiveFreeSpeedUp", true));
        // 10 s on the main screen bring the speed-up or the superman icon; the simulation is replayed, so a first run tells which.
        string play = Enter + "wait 6;click UICanvas/Canvas/RedPanel(Clone)/CloseBnt;click UICanvas/Canvas/SignPanel(Clone)/closeBtn;wait 0.5;show";
        var icon = Regex.Match(HostRun.Play(play, CopyOf(data), null, AdsOn), @"button (\S+/VideoBuff/Video(SpeedUp|SupmerMan)): ");
        Assert.True(icon.Success);
        string output = HostRun.Play(play + ";click " + icon.Groups[1].Value + ";wait 1;show", data, null, AdsOn);
        int click = output.IndexOf("> click " + icon.Groups[1].Value);
        Assert.Contains(icon.Value, output.Substring(0, click));
        Assert.DoesNotContain("ad: reward", output.Substring(0, click));
        Assert.Contains("ad: reward " + (icon.Groups[2].Value == "SpeedUp" ? "js_video" : "cr_video") + "\n", output.Substring(click));
        Assert.DoesNotContain(icon.Value, output.Substring(output.LastIndexOf("> show")));
        Assert.Equal(1, (int)Saved(data, "GameData_Simple_key1")["AllVideos"]);
    }

    [Fact]
    public void CashOutLogsInThroughWeChatIsPaidOnceAndARepeatIsRefused()
    {
        var seed = new (string, string, object)[] { ("GameData_Simple_key1", "GuideNowStep", 15), ("GameData_Simple_key1", "GameLevel", 2),
            ("WithdrawGameLocalData_Key", "HaveRmb", 0.5), ("Withdraw_RedSchdule_key", "stage_1", 1.0) };
        string cashOut = Enter + "click UICanvas/Canvas/MainPanel(Clone)/Main/Up/cashBtn/CLickBtn;wait 1;click UICanvas/Canvas/WithdrawPanel(Clone)/Stages/Stage1;"
            + "wait 0.5;click UICanvas/Canvas/WithdrawPanel(Clone)/WithdrawBtn;wait 1;show";
        string data = ReturningPlayer(seed);
        Assert.False(File.Exists(Path.Combine(data, "GAME_WEIXINDATA.json")));
        string paid = HostRun.Play(cashOut, data, null, AdsOn);
        Assert.Contains("wechat: paid stage_1\n", paid);
        Assert.Contains("text UICanvas/Canvas/WithdrawSuccessPanel(Clone)/RewardValue: 0.30\n", paid);
        Assert.Contains("text UICanvas/Canvas/WithdrawPanel(Clone)/NowRemainSum: 0.20元\n", paid);
        Assert.Equal(0.3, (double)Saved(data, "WithdrawLogData_key")[0]["Value"], 3);
        Assert.Equal("微信用户", (string)Saved(data, "GAME_WEIXINDATA")["name"]);
        // Next start, Settings (from the avatar) shows the WeChat user and the Android id.
        string settings = HostRun.Play(Enter + "click UICanvas/Canvas/MainPanel(Clone)/Main/Up/Avatar/AvatarIcon;wait 1;show", data, null, AdsOn);
        Assert.Contains("text UICanvas/Canvas/SettingPanel(Clone)/wcNameText: 微信用户\n", settings);
        Assert.Matches(@"text UICanvas/Canvas/SettingPanel\(Clone\)/idText: [0-9a-f]{16}\n", settings);

        // The same WeChat account on a new install: the server answers the paid key as a repeat.
        string again = ReturningPlayer(seed);
        File.Copy(Path.Combine(data, "phone_wechat_account.json"), Path.Combine(again, "phone_wechat_account.json"), true);
        string refused = HostRun.Play(cashOut, again, null, AdsOn);
        Assert.DoesNotContain("wechat: paid", refused);
        Assert.Contains("text UICanvas/Canvas/PublicTip: 提现失败:重复提现\n", refused);
        Assert.DoesNotContain("WithdrawSuccessPanel(Clone)", refused);
        Assert.Empty(Saved(again, "WithdrawLogData_key"));
    }
}
