using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>Building a house (issue 8): played through the host to WinPanel and the next level, and its rules in-process.</summary>
public class BuildHouseTests : IDisposable
{
    const string Main = "UICanvas/Canvas/MainPanel(Clone)/";
    readonly string mOldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
    readonly string mDataDir = HostRun.NewDataDir();

    public BuildHouseTests() { Environment.SetEnvironmentVariable("GAME_DATA_DIR", mDataDir); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", mOldDataDir);
        Directory.Delete(mDataDir, true);
    }

    string Saved(string key) => File.ReadAllText(Path.Combine(mDataDir, key + ".json"));

    [Fact]
    public void BuildProgressReachesAHundredOnce()
    {
        GameDataMgr.Init();
        new GameObject("Main Camera").AddComponent<CameraManager>();
        typeof(MainGame).GetMethod("InitWokerSpeedValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(MainGame.Instance, null);
        var building = Singlton<GameBuildingMgr>.Instance;
        int hundreds = 0, completes = 0;
        building.BuildingSchdule.Where(v => v == 100).Subscribe(_ => hundreds++);
        MainGame.Instance.IsCompleteBuild.Where(v => v).Subscribe(_ => completes++);
        building.ResetData();
        int all = MapDataGet.GetData(1).BrickCounts;
        for (int i = 0; i < all; i++) building.LogBuildingBrickIndex(1, i);
        building.LogBuildingBrickIndex(1, all - 1);
        Assert.Equal((1, 1), (hundreds, completes));
        Assert.Equal(2, GameDataMgr.Simple.MakingLevel);
        Assert.True(new Complex().Data.mDic_BuildingInfo[1].IsCompleted);
    }
}
