// Stand-in of the remote hosts the project calls (the ad network's API and image host, the game's
// tuning server): one HttpListener on 127.0.0.1 serves every named host; the engine stand-in's
// Host.HostMap points those host names at it.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Web;

public sealed record Reply(int Status, string ContentType, byte[] Body);

public static class StandInServers
{
    // Each service answers the paths it owns and returns null for the others.
    static readonly Func<string, NameValueCollection, Reply>[] services = { AdNetwork.Answer, TuningServer.Answer };

    // "METHOD /path?query" of every request served, in order, for the host to read.
    public static readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

    static HttpListener listener;
    static int listening;

    // Returns the port; when already started, the one it listens on.
    public static int Start(int port = 0)
    {
        if (listener != null)
        {
            return listening;
        }
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        listening = port;
        HttpListener serving = listener;
        Task.Run(async () =>
        {
            while (serving.IsListening)
            {
                HttpListenerContext context;
                try { context = await serving.GetContextAsync(); }
                catch (Exception) { return; }
                Serve(context);
            }
        });
        return port;
    }

    public static void Stop()
    {
        listener?.Close();
        listener = null;
    }

    static void Serve(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        Requests.Enqueue(request.HttpMethod + " " + request.Url.PathAndQuery);
        NameValueCollection args = HttpUtility.ParseQueryString(request.Url.Query);
        Reply reply = null;
        foreach (var service in services)
        {
            reply ??= service(request.Url.AbsolutePath, args);
        }
        reply ??= AdNetwork.Text(404, "no such path");
        context.Response.StatusCode = reply.Status;
        context.Response.ContentType = reply.ContentType;
        context.Response.OutputStream.Write(reply.Body);
        context.Response.Close();
    }
}
