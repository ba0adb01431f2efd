/*
 * Runs GameStartButton_Click against a shell script written at the client's executable path and a
 * server reporting game version 2.0. The script records its arguments in argsFile and loops until
 * stopFile exists, so the test decides when the client exits. Dispose creates stopFile before
 * deleting the folder, ending any script still running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using LauncherBase;
using Xunit;

public class GameStartTests : IDisposable
{
    /// <summary>
    /// Every request gets the same answer, so the latest version is 2.0 in each test.
    /// </summary>
    readonly PatchServer server = new PatchServer(request => "{\"status\":200,\"result\":{\"game\":{\"app_version\":\"2.0\"}}}");
    readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    readonly string argsFile;
    readonly string stopFile;

    public GameStartTests()
    {
        argsFile = Path.Combine(folder, "args");
        stopFile = Path.Combine(folder, "stop");
        PatchServer.JoinAPI();
        LauncherConfig.PATCHAPI_URL = server.Url;
        // Two clients, matching the two run entries set below.
        LauncherConfig.CLIENT_LIMIT = 2;
        LauncherConfig.VERSION_PATH = "version";
        LauncherConfig.REG_LAUNCHER = @"Software\LauncherBaseTests";
        MainLauncher.gameData.run = new Dictionary<int, _RUN>() { { 0, _RUN.ready }, { 1, _RUN.ready } };
        MainLauncher.gameData.path = Path.Combine(folder, "game");
        MainLauncher.gameData.dx11 = true;

        // Builds the executable path from the format string with gameData.path and gameData.file
        // as arguments.
        string exePath = string.Format(ck.aib(1495862145), MainLauncher.gameData.path, MainLauncher.gameData.file);
        File.WriteAllText(exePath, "#!/bin/sh\necho \"$@\" > " + argsFile + "\nwhile [ ! -f " + stopFile + " ]; do sleep 0.1; done\n");
        // The script needs execute permission to be started as a process.
        Process.Start("chmod", "+x " + exePath).WaitForExit();
    }

    void InstallVersion(string version)
    {
        // Writes the installed version, with a trailing newline, into the version file under the
        // game path.
        File.WriteAllText(MainLauncher.gameData.path + ck.aib(1495864625) + LauncherConfig.VERSION_PATH, version + "\n");
    }

    [Fact]
    public void GameStart_RunsTheClientAndWatchesItExit()
    {
        InstallVersion("2.0");

        MainLauncher.Instance.GameStartButton_Click(1);

        // Only the clicked client's entry changes.
        Assert.Equal(_RUN.running, MainLauncher.gameData.run[1]);
        Assert.Equal(_RUN.ready, MainLauncher.gameData.run[0]);
        PatchServer.WaitFor(() => File.Exists(argsFile));
        // The script echoes its arguments, so this checks the command line the client was given.
        Assert.Equal(ck.aib(1495864052) + ck.aib(1495863984), File.ReadAllText(argsFile).Trim());

        File.WriteAllText(stopFile, "");
        // Creating stopFile ends the script; run[1] back at ready shows the exit was noticed.
        PatchServer.WaitFor(() => MainLauncher.gameData.run[1] == _RUN.ready);
    }

    [Fact]
    public void GameStart_WithAnOlderInstalledVersion_DoesNotStart()
    {
        InstallVersion("1.0");

        MainLauncher.Instance.GameStartButton_Click(0);

        Assert.Equal("2.0", MainLauncher.gameData.lastVersion);
        Assert.Equal(_RUN.ready, MainLauncher.gameData.run[0]);
        // Gives a wrongly started script time to write argsFile before checking it is absent.
        System.Threading.Thread.Sleep(500);
        Assert.False(File.Exists(argsFile));
    }

    public void Dispose()
    {
        // Ends any script before its folder is deleted.
        File.WriteAllText(stopFile, "");
        server.Dispose();
        Directory.Delete(folder, true);
    }
}
