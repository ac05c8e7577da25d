// Stand-in for UnityEngine.WWW: a real HTTP request in the background. Hosts named in
// Host.HostMap are sent to their loopback address instead; any other host but loopback is refused,
// so no run reaches an outside server.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        byte[] body;
        string failure;

        // Requests not done yet (Host.RequestsPending).
        internal static int pending;

        public WWW(string url)
        {
            Interlocked.Increment(ref pending);
            _ = Fetch(url);
        }

        public bool isDone { get { return done; } }
        public byte[] bytes { get { return body; } }
        public string text { get { return body == null ? "" : System.Text.Encoding.UTF8.GetString(body); } }
        public string error { get { return failure; } }

        async Task Fetch(string address)
        {
            try
            {
                var uri = new Uri(address);
                if (Host.HostMap.TryGetValue(uri.Host, out string mapped)) uri = new Uri("http://" + mapped + uri.PathAndQuery);
                else if (!uri.IsLoopback) throw new HttpRequestException("Couldn't resolve host '" + uri.Host + "' (not in Host.HostMap)");
                using (var response = await client.GetAsync(uri))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = (e.InnerException ?? e).Message; }
            done = true;
            Interlocked.Decrement(ref pending);
        }
    }

    public static partial class Host
    {
        // How many WWW requests are still on their way.
        public static int RequestsPending { get { return WWW.pending; } }
    }
}
