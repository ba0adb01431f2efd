/*
 * Tests API through MainLauncher against a local PatchServer: the game version lookup, the
 * launcher version check that fills download data, and the file download. Each test gets a fresh
 * server whose handler serves "new <name>" for paths under /files/ and otherwise the answer field
 * the test sets before each call. LauncherConfig and MainLauncher are static, so the constructor
 * resets the URL, version and downloadData they read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LauncherBase;
using Xunit;

public class ApiTests : IDisposable
{
    string answer;
    readonly PatchServer server;

    public ApiTests()
    {
        // Substring(7) drops "/files/", so /files/a.dll answers "new a.dll".
        server = new PatchServer(request => request.Url.AbsolutePath.StartsWith("/files/") ? "new " + request.Url.AbsolutePath.Substring(7) : answer);
        // Gives MainLauncher an API instance without running its WPF Init.
        PatchServer.JoinAPI();
        LauncherConfig.PATCHAPI_URL = server.Url;
        LauncherConfig.VERSION_TEXT = "1.0.0";
        LauncherConfig.downloadData = new DownloadData();
    }

    [Fact]
    public void GetGameVersionApi_TakesTheGameVersion_AndAnErrorChangesNothing()
    {
        answer = "{\"status\":200,\"result\":{\"game\":{\"app_version\":\"3.1\"}}}";
        MainLauncher.Instance.GetGameVersionApi();
        Assert.Equal("3.1", MainLauncher.gameData.lastVersion);

        // A 500 status, an error object with status 200, and a non-JSON body each make Request
        // return null, so lastVersion keeps 3.1.
        foreach (string error in new[] {
            "{\"status\":500,\"result\":{\"game\":{\"app_version\":\"3.2\"}}}",
            "{\"status\":200,\"result\":{\"game\":{\"app_version\":\"3.3\"}},\"error\":{\"errorCode\":\"E1\",\"errorDescription\":\"down\"}}",
            "not json" })
        {
            answer = error;
            MainLauncher.Instance.GetGameVersionApi();
            Assert.Equal("3.1", MainLauncher.gameData.lastVersion);
        }
    }

    [Fact]
    public void OnlyCheckLauncherVersion_FillsDownloadDataOnlyForAnotherVersion()
    {
        // Same version as VERSION_TEXT, so nothing is copied and app_version stays null on the
        // fresh DownloadData.
        answer = "{\"status\":200,\"result\":{\"launcher\":{\"app_version\":\"1.0.0\",\"file_url\":\"http://files/\",\"file_list\":\"a.dll\"}}}";
        MainLauncher.Instance.OnlyCheckLauncherVersion();
        Assert.Null(LauncherConfig.downloadData.app_version);

        answer = answer.Replace("1.0.0", "1.1.0");
        MainLauncher.Instance.OnlyCheckLauncherVersion();
        Assert.Equal("1.1.0", LauncherConfig.downloadData.app_version);
        Assert.Equal("http://files/", LauncherConfig.downloadData.file_url);
        Assert.Equal("a.dll", LauncherConfig.downloadData.file_list);
    }

    [Fact]
    public void Download_PutsTheFilesInPlaceAndRenamesTheReplacedOnes()
    {
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        File.WriteAllText(Path.Combine(folder, "a.dll"), "old a.dll");
        // No trailing slash on file_url; Download adds one, giving files/a.dll on the server.
        DownloadData data = new DownloadData() { file_url = server.Url + "files", file_list = "a.dll,b.txt" };
        var progress = new List<int>();

        Assert.True(data.Download(folder, done => progress.Add(done)));

        Assert.Equal("new a.dll", File.ReadAllText(Path.Combine(folder, "a.dll")));
        Assert.Equal("old a.dll", File.ReadAllText(Path.Combine(folder, ck.aib(3003682326L) + "a.dll")));
        Assert.Equal("new b.txt", File.ReadAllText(Path.Combine(folder, "b.txt")));
        // One progress call per file, counting up.
        Assert.Equal(new[] { 1, 2 }, progress);
    }

    public void Dispose()
    {
        // Closes the listener, which ends its accept loop.
        server.Dispose();
    }
}
