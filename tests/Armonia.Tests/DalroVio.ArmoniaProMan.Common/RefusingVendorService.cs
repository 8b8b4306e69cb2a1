using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace Armonia.Tests.ProManCommon
{
    /// <summary>
    /// The vendor data service as the licence stand-in answers it, on 127.0.0.1: every vendor, licence and
    /// device check is refused. It records each operation with its body elements and HTTP headers.
    /// </summary>
    public sealed class RefusingVendorService : IDisposable
    {
        public const string Ns = "http://services.vendor-manager.example/WebVendorManager/VendorDataService";
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        readonly HttpListener m_listener = new();

        public record Call(string Operation, Dictionary<string, string> Body, WebHeaderCollection Headers);

        /// <summary>One service for every test: the licence manager's client is made once, at the first test's address.</summary>
        public static RefusingVendorService Shared { get; } = new();

        public List<Call> Calls { get; } = new();
        public string Url { get; }

        public RefusingVendorService()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Url = $"http://127.0.0.1:{port}/WebVendorManager/VendorDataService.svc/";
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            _ = Task.Run(serve);
        }

        async Task serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await m_listener.GetContextAsync(); } catch { return; }
                var op = XDocument.Parse(new StreamReader(ctx.Request.InputStream).ReadToEnd()).Root!.Element(XName.Get("Body", Soap))!.Elements().First();
                lock (Calls)
                    Calls.Add(new Call(op.Name.LocalName, op.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value), (WebHeaderCollection)ctx.Request.Headers));
                var result = op.Name.LocalName == "VerifyVendor"
                    ? "<VerifyVendorResult i:nil=\"true\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\" />"
                    : $"<{op.Name.LocalName}Result>false</{op.Name.LocalName}Result>";
                var bytes = Encoding.UTF8.GetBytes($"<s:Envelope xmlns:s=\"{Soap}\"><s:Body><{op.Name.LocalName}Response xmlns=\"{Ns}\">{result}</{op.Name.LocalName}Response></s:Body></s:Envelope>");
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes);
                ctx.Response.Close();
            }
        }

        public void Dispose() => m_listener.Close();
    }
}
