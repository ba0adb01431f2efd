/*
 * Points Sentry at a local PatchServer and checks that a reported exception reaches it with its
 * message, its tag and its code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using LauncherBase;
using Xunit;

public class SentryApiTests
{
    [Fact]
    public void SendException_ReportsTheMessageAndTags()
    {
        string report = null;
        using (var server = new PatchServer(request =>
        {
            Stream body = request.InputStream;
            // The body may arrive gzip-compressed, so it is unpacked before reading.
            if (request.Headers["Content-Encoding"] == "gzip")
            {
                body = new GZipStream(body, CompressionMode.Decompress);
            }
            report = new StreamReader(body).ReadToEnd();
            return "{}";
        }))
        {
            // The DSN puts a key as user name and project 1 as path on the local server.
            LauncherConfig.SENTRY_DSN = server.Url.Replace("http://", "http://key@") + "1";
            SentryApi.SendException(new AnotherException(7, new Exception("client lost"), new Dictionary<string, string>() { { "place", "test" } }));
            // The SDK sends in the background, so the test waits for a body.
            PatchServer.WaitFor(() => report != null);
        }

        Assert.Contains("client lost", report);
        Assert.Contains("\"place\":\"test\"", report);
        Assert.Contains("\"code\":\"7\"", report);
    }
}
