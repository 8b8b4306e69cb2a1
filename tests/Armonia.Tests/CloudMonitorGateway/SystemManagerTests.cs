using System.Net;
using System.Net.Sockets;
using System.Text;
using CloudMonitorGateway.Managers;
using CloudMonitorGateway.Model;
using Xunit;

namespace Armonia.Tests.CloudMonitorGateway
{
    public class SystemManagerTests
    {
        // A system service peer on 127.0.0.1: answers each request with the handler's status and body
        // and records "METHOD path body".
        private sealed class ServicePeer : IDisposable
        {
            private readonly HttpListener m_listener = new();
            public List<string> Requests { get; } = new();
            public string Uri { get; }

            public ServicePeer(Func<string, string, string, (int Status, string Body)> handler)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Uri = $"http://127.0.0.1:{port}/";
                m_listener.Prefixes.Add(Uri);
                m_listener.Start();
                Task.Run(async () =>
                {
                    while (m_listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = await m_listener.GetContextAsync(); } catch (Exception) { return; }
                        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        var path = context.Request.Url!.AbsolutePath;
                        lock (Requests) Requests.Add($"{context.Request.HttpMethod} {path} {body}".TrimEnd());
                        var (status, reply) = handler(context.Request.HttpMethod, path, body);
                        context.Response.StatusCode = status;
                        var bytes = Encoding.UTF8.GetBytes(reply);
                        context.Response.OutputStream.Write(bytes);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose() => m_listener.Close();
        }

        private static SystemManager client(ServicePeer peer) => new(new AppSettings.SystemManagerSettings
        {
            SystemHttpUri = peer.Uri,
            UpdateServerUri = peer.Uri,
            WebrtcSignalingUri = peer.Uri
        });

        [Fact]
        public async Task TelemetryPeriod_IsSetOnTheService_AndAnnounced_OnlyWhenTheServiceTakesIt()
        {
            int period = 60;
            using var peer = new ServicePeer((method, path, body) => (method, path) switch
            {
                ("GET", "/system/telemetryperiod") => (200, $"{{\"Period\":{period}}}"),
                ("POST", "/system/telemetryperiod") when body.Contains("\"Period\":30") => (200, (period = 30) > 0 ? "{}" : ""),
                _ => (400, "")
            });
            var manager = client(peer);
            var announced = new List<int>();
            manager.TelemetryPeriodChanged += (_, value) => announced.Add(value);

            Assert.Equal(60, await manager.GetTelemetryPeriod());
            Assert.True(await manager.SetTelemetryPeriod(30));
            Assert.Equal(30, await manager.GetTelemetryPeriod());
            Assert.False(await manager.SetTelemetryPeriod(-5));
            Assert.Equal(new[] { 30 }, announced);
        }

        [Fact]
        public void DeviceInfo_GivesTheUniqueId_ReadOnce_AndFaultsCarryTheLastCloudCommand()
        {
            using var peer = new ServicePeer((method, path, _) => (method, path) switch
            {
                ("GET", "/system/deviceinfo") => (200, "{\"UniqueId\":\"gw|01\",\"Serial\":\"S1\",\"ModelId\":\"M1\",\"ProjectId\":\"p-1\"}"),
                ("GET", "/system/devicefaults") => (200, "{\"Mains\":2,\"Temp\":1}"),
                ("POST", _) => (200, ""),
                _ => (404, "")
            });
            var manager = client(peer);

            Assert.Equal("gw|01", manager.GetUniqueId());
            Assert.Equal("gw|01", manager.GetUniqueId());
            Assert.Single(peer.Requests, r => r == "GET /system/deviceinfo");

            manager.OnCloudCommandFailed();
            var failed = manager.GetMyDeviceFaultsData();
            Assert.True(failed.LastCommandFailed);
            Assert.Equal(2, failed.Mains);
            manager.OnCloudCommandSucceeded();
            var succeeded = manager.GetMyDeviceFaultsData();
            Assert.False(succeeded.LastCommandFailed);
            Assert.NotEqual(failed.Crc, succeeded.Crc);
            Assert.Contains("POST /system/commandfailed {}", peer.Requests);
            Assert.Contains("POST /system/commandsucceeded {}", peer.Requests);
        }

        [Fact]
        public async Task UnreachableService_GivesNoData_AndCommandsFail()
        {
            using var peer = new ServicePeer((_, _, _) => (500, ""));
            var manager = client(peer);

            Assert.Null(manager.GetMyDeviceInfoData());
            Assert.Null(manager.GetUniqueId());
            Assert.Equal((null, null, null), manager.GetNetworkData());
            Assert.False(await manager.Blink());
            Assert.Null(await manager.SendWebrtcOffer("v=0", Array.Empty<global::CloudMonitorGateway.Model.Data.IceServerData>()));
        }
    }
}
