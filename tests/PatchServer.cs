/*
 * Serves HTTP on a free loopback port with HttpListener, passing each request to a callback and
 * writing its string back as UTF-8. Tests also use its static helpers to join an API to
 * MainLauncher and to poll for a condition.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LauncherBase;
using Xunit;

// Stands in for the game's patch and branch servers: answers each request on 127.0.0.1 with answer(request).
public class PatchServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Func<HttpListenerRequest, string> answer;
    public readonly string Url;

    public PatchServer(Func<HttpListenerRequest, string> answer)
    {
        this.answer = answer;
        // Port 0 lets the OS choose a free port; it is released right away and its number used for
        // the listener's prefix.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
        socket.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        listener.BeginGetContext(Answer, null);
    }

    void Answer(IAsyncResult result)
    {
        // An ObjectDisposedException, as from a closed listener, ends the accept loop without
        // error.
        try
        {
            HttpListenerContext context = listener.EndGetContext(result);
            // Queues the next accept before answering, so a slow handler does not hold back later
            // requests.
            listener.BeginGetContext(Answer, null);
            byte[] body = Encoding.UTF8.GetBytes(answer(context.Request));
            context.Response.OutputStream.Write(body, 0, body.Length);
            // Closing sends the response with the default status 200.
            context.Response.Close();
        }
        catch (ObjectDisposedException) { }
    }

    // Joins an API to MainLauncher as MainLauncher.Init does, which needs WPF and so cannot run here.
    public static void JoinAPI()
    {
        // Reflection sets the non-public instance field api.
        typeof(MainLauncher).GetField("api", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MainLauncher.Instance, new API());
    }

    public static void WaitFor(Func<bool> condition)
    {
        // Polls up to 100 times at 100 ms, about ten seconds, then asserts once more so a timeout
        // fails the test.
        for (int i = 0; i < 100 && !condition(); i++)
        {
            Thread.Sleep(100);
        }
        Assert.True(condition());
    }

    public void Dispose()
    {
        listener.Close();
    }
}
