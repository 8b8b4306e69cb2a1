using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using DalroVio.Audio.Common.Commands.WMT;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Common.Verso.Operations;
using DalroVio.Audio.Protocols.Http4221;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.Http4221
{
    // A Verso / views-host device on 127.0.0.1 that answers one HTTP request with the status and body the test gives.
    internal static class HttpDevice
    {
        internal static ConversionContext Context(IProtocolHandler handler, int port)
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "VRS|1", "VRS", "1" }, null);
            entity.InstSysServerPort = (uint)port;
            return handler.CreateConversionContext(entity);
        }

        // The command goes out as the handler builds it and is sent the way the HTTP link manager sends it; the answer
        // comes back as the link manager's frame, which the handler slices, translates and converts.
        internal static (string request, string body, Operation[] operations) Exchange(IProtocolHandler handler, Command command, HttpStatusCode status, string answer)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            string request = null, body = null;
            var served = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                request = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
                body = new StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.StatusCode = (int)status;
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer));
                context.Response.Close();
            });

            var conversion = Context(handler, port);
            var outgoing = (HttpOutgoingMessage)handler.Convert(conversion, command).Single();
            using var client = new HttpClient();
            using var response = client.Send(new HttpRequestMessage(outgoing.HttpMethod, $"http://127.0.0.1:{outgoing.Port}{outgoing.GetUrl()}") { Content = outgoing.Content });
            served.Wait(5000);

            byte[] frame = HttpLinkManager.Encapsulate(HttpMessageType.Http, outgoing.ReferenceId, response.StatusCode, response.Content.ReadAsByteArrayAsync().Result);
            var entry = Assert.Single(handler.Slice(null, frame, 0, frame.Length));
            return (request, body, handler.Convert(conversion, outgoing, handler.Translate(null, entry)).ToArray());
        }
    }

    public class Http4221HandlerTests
    {
        // Project info goes in the path of a PUT (blank text deletes it); a 200 answer is an
        // accept, any other status a reject carrying the device's message.
        [Theory]
        [InlineData("Hall-B", HttpStatusCode.OK, "{}", "PUT /ss/config/projectinfo/Hall-B", null)]
        [InlineData("Hall-B", HttpStatusCode.Conflict, "{\"code\":9,\"message\":\"locked\"}", "PUT /ss/config/projectinfo/Hall-B", "locked")]
        [InlineData("   ", HttpStatusCode.OK, "{}", "DELETE /ss/config/projectinfo", null)]
        public void ViewsHost_ProjectInfo_IsSentToTheDevice_AndItsAnswerReported(string text, HttpStatusCode status, string answer, string expectedRequest, string rejectReason)
        {
            var (request, _, operations) = HttpDevice.Exchange(new ViewsHostProtocolHandler(), new SetProjectInfoCommand(text), status, answer);

            Assert.Equal(expectedRequest, request);
            if (rejectReason == null)
                Assert.IsType<ReportAccept>(Assert.Single(operations));
            else
                Assert.Equal(rejectReason, Assert.IsType<ReportReject>(Assert.Single(operations)).Reason);
        }

        // The program keys become the device's parameter names in the GET body, and the device's
        // values come back under the program keys; a failed or empty answer is rejected.
        [Theory]
        [InlineData(HttpStatusCode.OK, "{\"params\":{\"name\":{\"type\":\"sstring\",\"value\":\"Lobby\"}}}", null)]
        [InlineData(HttpStatusCode.OK, "{\"params\":{}}", "Empty response")]
        [InlineData(HttpStatusCode.InternalServerError, "{}", "Status InternalServerError")]
        public void Verso_GetValues_AsksForTheDeviceKeys_AndReportsTheValues(HttpStatusCode status, string answer, string rejectReason)
        {
            var (request, body, operations) = HttpDevice.Exchange(new VersoProtocolHandler(), new GetValuesCommand("VRS.name", "other.gain"), status, answer);

            Assert.Equal("GET /engine/params", request);
            Assert.Equal("{\"params\":[\"name\"]}", body);
            if (rejectReason != null)
            {
                Assert.Equal(rejectReason, Assert.IsType<ReportReject>(Assert.Single(operations)).Reason);
                return;
            }
            var values = Assert.IsType<GetValuesOperation>(Assert.Single(operations));
            Assert.Equal("Lobby", values.Values["vrs.name"]);
        }

        // The slicer skips a frame it cannot read (an unknown message type) and still reads the frame after it.
        [Fact]
        public void Slice_SkipsAnUnreadableFrame_AndReadsTheNextOne()
        {
            byte[] bad = HttpLinkManager.Encapsulate(HttpMessageType.Http, "1", HttpStatusCode.OK, Encoding.UTF8.GetBytes("{}"));
            bad[1] = 7;
            byte[] good = HttpLinkManager.Encapsulate(HttpMessageType.Websocket, HttpLinkManager.GetWebsocketMessageId("/meters/ws"), HttpStatusCode.OK, Encoding.UTF8.GetBytes("{}"));
            byte[] buffer = bad.Concat(good).ToArray();

            var entry = Assert.Single(new VersoProtocolHandler().Slice(null, buffer, 0, buffer.Length));
            Assert.Equal(bad.Length, entry.Offset);
        }

        // A receive window that starts after a frame already handled has all its frames read as HTTP messages.
        [Fact]
        public void Slice_ReadsEveryFrameOfAWindowStartingPartWayIntoTheBuffer()
        {
            byte[] frame = HttpLinkManager.Encapsulate(HttpMessageType.Websocket, HttpLinkManager.GetWebsocketMessageId("/meters/ws"), HttpStatusCode.OK, Encoding.UTF8.GetBytes("{}"));
            byte[] buffer = frame.Concat(frame).Concat(frame).ToArray();

            var entries = new VersoProtocolHandler().Slice(null, buffer, frame.Length, 2 * frame.Length);

            Assert.Equal(new[] { frame.Length, 2 * frame.Length }, entries.Select(e => e.Offset));
        }

        // The NTP servers read from the device come back as one space-separated text; writing that
        // text back sends the servers as separate entries again.
        [Fact]
        public void Verso_NtpServersReadFromTheDevice_AreWrittenBackAsSeparateServers()
        {
            var (_, _, read) = HttpDevice.Exchange(new VersoProtocolHandler(), new GetNetworkingConfigurationCommand(), HttpStatusCode.OK,
                "{\"code\":0,\"result\":{\"interfaces\":[],\"dns\":[],\"ntp\":[\"0.pool.ntp.org\",\"1.pool.ntp.org\"]}}");
            var ntp = Assert.IsType<GetNetworkingConfigurationOperation>(Assert.Single(read)).NTP;

            var (_, body, written) = HttpDevice.Exchange(new VersoProtocolHandler(), new SetNetworkingConfigurationCommand(null, null, ntp), HttpStatusCode.OK, "{\"code\":0}");

            Assert.Equal("{\"ntp\":[\"0.pool.ntp.org\",\"1.pool.ntp.org\"]}", body);
            Assert.IsType<ReportAccept>(Assert.Single(written));
        }
    }

    [Collection("Caliburn IoC")]
    public class Http4221PluginTests
    {
        private sealed class Host : IProtocolHandlerPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public ProtocolManager ProtocolManager { get; } = new ProtocolManager();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // Plug-in: the plug-in finder picks the 4221 HTTP plug-in out of its assembly, and activating it
        // hands the views-host, wall-mount and Verso handlers to the protocol manager.
        [Fact]
        public void PluginFinder_FindsTheHttpPlugin_AndActivationRegistersItsThreeHandlers()
        {
            var assembly = typeof(Http4221ProtocolHandlerPlugin).Assembly.Location;
            var tokens = PluginManager.FindPlugins<ProtocolHandlerPlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out _);

            var token = Assert.Single(tokens, t => t.Name == "4221 Http protocol");
            var host = new Host();
            token.Activate(host, out _);
            try
            {
                Assert.Equal(new[] { typeof(VersoProtocolHandler), typeof(ViewsHostProtocolHandler), typeof(WallMountProtocolHandler) },
                    host.ProtocolManager.Handlers.Values.Select(h => h.GetType()).OrderBy(t => t.Name));
            }
            finally
            {
                token.Deactivate();
            }
        }
    }
}
