using System.Net;
using System.Net.Sockets;
using System.Text;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Network.Abstraction.Http;
using Xunit;

namespace Armonia.Tests.Network
{
    [Collection("Network")]   // the UDP managers broadcast on loopback: one network test at a time
    public class HttpLinkTests
    {
        [Theory]
        [InlineData("/info", HttpStatusCode.OK, typeof(ReportAccept))]
        [InlineData("/missing", HttpStatusCode.NotFound, typeof(ReportReject))]
        public void HttpRequest_OfADeviceFoundOverUdp_IsAnsweredThroughTheLink(string path, HttpStatusCode status, Type expected)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int httpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{httpPort}/");
            listener.Start();
            string requested = null;
            _ = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                requested = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/info" ? 200 : 404;
                var body = Encoding.UTF8.GetBytes("{\"ok\":true}");
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            });

            using var peer = new LinePeer();
            var linkManager = new HttpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), peer.Port, int.MaxValue, IPAddress.Parse("255.0.0.0"), string.Empty);
            var (manager, entity) = NetworkTestSetup.Connect(peer, linkManager);
            entity.InstSysServerPort = (uint)httpPort;

            Assert.True(entity.ExecuteSync(new PingCommand { HttpPath = path }, 5000, out Operation operation));
            Assert.IsType(expected, operation);
            Assert.Equal("GET " + path, requested);
            if (status != HttpStatusCode.OK)
                Assert.Equal(status.ToString(), ((ReportReject)operation).Reason);
            manager.Stop();
        }

        [Fact]
        public void Frame_RoundTripsMessageIdStatusAndBody_AndRejectsForeignBytes()
        {
            byte[] body = { 0x01, 0x02, 0x1F, 0x41 };   // frame markers inside the body stay inside
            byte[] frame = HttpLinkManager.Encapsulate(HttpMessageType.Websocket, HttpLinkManager.GetWebsocketMessageId("/meters/ws"), HttpStatusCode.Accepted, body);

            Assert.Equal(1, frame.Count(b => b == HttpMessage.STX));
            Assert.True(HttpLinkManager.DeEncapsulate(frame, 0, frame.Length, out var type, out var id, out var status, out var data));
            Assert.Equal((HttpMessageType.Websocket, "WS_meters/ws", HttpStatusCode.Accepted), (type, id, status));
            Assert.Equal(body, data);
            Assert.False(HttpLinkManager.DeEncapsulate(Encoding.ASCII.GetBytes("ACK|1\n"), 0, 6, out _, out _, out _, out _));
        }
    }
}
