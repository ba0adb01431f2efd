/*
 * Tests LauncherConfig's reading of an environment file of key=value lines, the branch API address
 * chosen per environment, and log appending. Each config test writes its own temporary file and
 * points ENV_CONFIG_PATH at it before calling ReadConfigFile.
 */
using System;
using System.IO;
using LauncherBase;
using Xunit;

public class LauncherConfigTests
{
    [Fact]
    public void ReadConfigFile_ReadsTheEnvironmentFile()
    {
        LauncherConfig.ENV_CONFIG_PATH = Path.GetTempFileName();
        // The last entry has no '=' part; unlimitclient is asserted true after reading.
        File.WriteAllLines(LauncherConfig.ENV_CONFIG_PATH, new[] {
            ck.aib(1495864733) + "=dev",
            ck.aib(1495863572) + "=" + ck.aib(1495863547),
            ck.aib(1495863470) + "=true",
            ck.aib(1495863457) + "=false",
            ck.aib(1495863437) });

        LauncherConfig.ReadConfigFile();

        Assert.Equal("dev", LauncherConfig.game_env);
        Assert.Equal(ck.aib(1495863547), LauncherConfig.platform_env);
        Assert.True(LauncherConfig.UseWebstart());
        Assert.False(LauncherConfig.UseSecurityPath());
        Assert.True(LauncherConfig.unlimitclient);
        // A game_env of dev is not live.
        Assert.False(LauncherConfig.IsGameEnvLive());
    }

    [Fact]
    public void ReadConfigFile_UnknownPlatformEnvFallsBack()
    {
        LauncherConfig.ENV_CONFIG_PATH = Path.GetTempFileName();
        File.WriteAllLines(LauncherConfig.ENV_CONFIG_PATH, new[] {
            ck.aib(1495864733) + "=" + ck.aib(1495863449),
            ck.aib(1495863572) + "=unknown",
            ck.aib(1495863470) + "=false",
            ck.aib(1495863457) + "=true" });

        LauncherConfig.ReadConfigFile();

        // An unrecognised platform value is replaced by a fixed default rather than kept.
        Assert.Equal(ck.aib(1495863515), LauncherConfig.platform_env);
        Assert.True(LauncherConfig.IsGameEnvLive());
        // The overload without an argument gives the address expected for this file's settings.
        Assert.Equal(ck.aib(1495864257), LauncherConfig.GetBranchAPI_URL());
    }

    [Theory]
    [InlineData(1495863547, 1495863404)]
    [InlineData(1495863503, 1495863379)]
    [InlineData(1495863493, 1495863320)]
    public void GetBranchAPI_URL_ByEnv(long env, long url)
    {
        // Each row pairs an environment with the address the overload taking it returns.
        Assert.Equal(ck.aib(url), LauncherConfig.GetBranchAPI_URL(ck.aib(env)));
    }

    [Fact]
    public void WLog_AppendsToTheLogFile()
    {
        Assert.NotNull(MainLauncher.Instance);
        // The log file name includes MainLauncher.startTime, read after Instance is touched.
        string logFile = ck.aib(1495864202) + ck.aib(1495864625) + MainLauncher.startTime;
        // Starting with no file means the read below sees only these two calls.
        File.Delete(logFile);

        LauncherConfig.WLog("first");
        LauncherConfig.WLog("second");

        // The log line's format is a ck placeholder, so each call appends that line.
        Assert.Equal(new[] { ck.aib(1495864192), ck.aib(1495864192) }, File.ReadAllLines(logFile));
    }
}
