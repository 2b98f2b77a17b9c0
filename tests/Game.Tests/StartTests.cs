/*
 * Tests the game's start by running the host with command scripts and splitting its output at each
 * show. A local GameServer supplies the start switch, which decides whether the start button
 * appears before the first level. A second run on the same data directory checks that progress is
 * kept. An address with no server checks that the loading screen stays up with its error text.
 */
using Xunit;

/// <summary>The start: the loading screen, the start switch from the game's server, login to the first level, no server.</summary>
public class StartTests
{
    /// <summary>
    /// Index 0 holds output from before the first show.
    /// </summary>
    static string[] Shows(string output) => output.Split("> show");

    /// <summary>
    /// The server is stopped in the finally block, even when the play throws.
    /// </summary>
    static string PlayWithSwitch(string value, string commands, string dataDir = null)
    {
        var server = new GameServer.Server();
        server.Params["wsbgt_loading_startbtn"] = value;
        server.Start();
        try { return HostRun.Play(commands, dataDir, server.Origin); }
        finally { server.Stop(); }
    }

    [Fact]
    public void LoadingScreenCyclesItsTipThenLoadsTheLoadingScene()
    {
        // At 0.35 s the root scene shows its tip, and about two seconds later the loading scene is
        // up.
        var shows = Shows(HostRun.Play("wait 0.35;show;wait 2;show"));
        Assert.Contains("scene: EnterGameRoot", shows[1]);
        Assert.Contains("text Canvas/EnterGameRoot/Tip: 正在加载...\n", shows[1]);
        Assert.Contains("scene: LoadingScense", shows[2]);
    }

    [Fact]
    public void StartButtonLeadsToTheFirstLevelAndASecondStartKeepsTheProgress()
    {
        string data = HostRun.NewDataDir();
        var shows = Shows(PlayWithSwitch("1", "wait 3;show;click GameRoot/WexinBtn;wait 6;show;click UICanvas/Canvas/GuidePanel(Clone)/NextBtn;wait 1", data));
        Assert.Contains("button GameRoot/WexinBtn", shows[1]);
        Assert.Contains("scene: Level1", shows[2]);
        Assert.Contains("panels: MainPanel > GuidePanel", shows[2]);
        Assert.Contains("老板好,欢迎来到工地!", shows[2]);

        // The second run reuses the same directory. Because the first run pressed Next, the guide
        // resumes at a later line.
        shows = Shows(PlayWithSwitch("1", "wait 3;click GameRoot/WexinBtn;wait 6;show", data));
        Assert.Contains("工人们会把砖块搬上楼,盖好房子", shows[1]);
    }

    [Fact]
    public void SwitchOffStartsWithoutTheButton()
    {
        // With the switch at 0 no start button appears, and the first level loads without a click.
        var shows = Shows(PlayWithSwitch("0", "wait 3.2;show;wait 6;show"));
        Assert.DoesNotContain("button GameRoot/WexinBtn", shows[1]);
        Assert.Contains("scene: Level1", shows[2]);
    }

    [Fact]
    public void WithoutTheServerThePlayerStaysOnTheLoadingScreen()
    {
        // Port 9 on localhost is expected to have no game server, so the loading screen shows its
        // network error.
        var shows = Shows(HostRun.Play("wait 4;show", server: "http://127.0.0.1:9"));
        Assert.Contains("scene: LoadingScense", shows[1]);
        Assert.Contains("网络连接失败\\n请打开网络重新进入游戏", shows[1]);
    }
}
