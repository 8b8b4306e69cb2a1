using System.Collections.Specialized;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using DalroVio.WebSDK;

namespace Armonia.Tests.WebSDK
{
    public record PeerRequest(string Method, string PathAndQuery, NameValueCollection Headers, string Body);

    /// <summary>
    /// A small HTTP peer on 127.0.0.1 that records every request and answers with (status, body).
    /// </summary>
    public sealed class LocalPeer : IDisposable
    {
        readonly HttpListener m_listener = new();
        readonly Func<PeerRequest, (int Status, string Body)> m_reply;

        public List<PeerRequest> Requests { get; } = new();
        public string Url { get; }

        public LocalPeer(Func<PeerRequest, (int Status, string Body)> reply)
        {
            Url = $"http://127.0.0.1:{FreePort()}/";
            m_reply = reply;
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            _ = Task.Run(serve);
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        async Task serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await m_listener.GetContextAsync(); } catch { return; }
                var r = ctx.Request;
                var req = new PeerRequest(r.HttpMethod, r.Url!.PathAndQuery, r.Headers, new StreamReader(r.InputStream).ReadToEnd());
                lock (Requests) Requests.Add(req);
                var (status, body) = m_reply(req);
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes);
                ctx.Response.Close();
            }
        }

        /// <summary>
        /// For clients whose service address is a constant in the code: their HttpClient is swapped for
        /// one that sends every request, same path and query, to this peer instead.
        /// </summary>
        public void Redirect(BaseClient client)
        {
            typeof(BaseClient).GetField("<Client>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance)!
                .SetValue(client, new HttpClient(new ToPeer(new Uri(Url))));
        }

        sealed class ToPeer : DelegatingHandler
        {
            readonly Uri m_peer;
            public ToPeer(Uri peer) : base(new SocketsHttpHandler()) { m_peer = peer; }
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.RequestUri = new Uri(m_peer, request.RequestUri!.PathAndQuery);
                return base.SendAsync(request, cancellationToken);
            }
        }

        public void Dispose() => m_listener.Close();
    }
}
