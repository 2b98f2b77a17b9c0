/*
 * Runs the game's built host as a separate dotnet process for end-to-end tests, and gives
 * in-process tests a data folder of their own. Play feeds the whole command script on standard
 * input and returns everything the host printed. DataDirTest points GAME_DATA_DIR at a fresh temp
 * folder for its test's lifetime, then restores the old value and deletes the folder. Parallel
 * runs are turned off for the assembly, since in-process tests change that process-wide variable.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the built host as a child process, with the commands on its standard input and its own data folder.</summary>
public static class HostRun
{
    public static string NewDataDir()
    {
        // A GUID name makes each folder unique.
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Play(string commands, string dataDir = null, string server = null, params (string, string)[] settings)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        // Without a given folder a new empty one is used, and without a server GAME_SERVER is left
        // empty.
        info.Environment["GAME_DATA_DIR"] = dataDir ?? NewDataDir();
        info.Environment["GAME_SERVER"] = server ?? "";
        foreach (var (key, value) in settings) info.Environment[key] = value;
        using var process = Process.Start(info);
        // Standard error is read in the background before input is written, so a full error pipe
        // cannot block the host while its output is read.
        var error = process.StandardError.ReadToEndAsync();
        // Each semicolon becomes a line break, giving one command per line; closing input then
        // ends the script.
        process.StandardInput.Write(commands.Replace(";", "\n") + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(120000), "host did not end");
        // A failing exit code reports both the output and the errors.
        Assert.True(process.ExitCode == 0, output + error.Result);
        return output;
    }
}

/// <summary>An in-process test with its own data folder (GAME_DATA_DIR) for PlayerPrefs and saves.</summary>
public abstract class DataDirTest : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put the previous value back.
    /// </summary>
    readonly string mOldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
    protected readonly string mDataDir = HostRun.NewDataDir();

    protected DataDirTest() { Environment.SetEnvironmentVariable("GAME_DATA_DIR", mDataDir); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", mOldDataDir);
        // Deletes the folder with everything the test saved.
        Directory.Delete(mDataDir, true);
    }
}
