using System.Net;
using System.Net.Sockets;
using Common.Logger;
using Xunit;
using Service = FixedInstallationServiceStandalone.FixedInstallationServiceStandalone;

namespace Armonia.Tests.FixedInstallationService
{
    public class ServiceServerTests
    {
        [Fact]
        public async Task ServiceServerAnswersTheRunningStateOn127001()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            _ = Task.Run(() => ServiceServer.Startup.Start(port));

            using var http = new HttpClient();
            string url = $"http://127.0.0.1:{port}/status";
            for (int i = 0; i < 100; i++)
            {
                try { await http.GetStringAsync(url); break; }
                catch (HttpRequestException) { await Task.Delay(100); }
            }
            Service.running = true;
            try { Assert.Equal("{\"running\":true}", await http.GetStringAsync(url)); }
            finally { Service.running = false; }
            Assert.Equal("{\"running\":false}", await http.GetStringAsync(url));
            Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync($"http://127.0.0.1:{port}/")).StatusCode);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SettingsComeFromTheBaseDirectoryAndSetLogging(bool debugLog)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "app.config.json");
            string shipped = File.ReadAllText(path);
            bool wasEnabled = Logger.Enabled;
            try
            {
                Assert.Equal(58149, Service.ReadSettings().ServiceServerPort);
                File.WriteAllText(path, $"{{\"serviceServerPort\":4321,\"debugLogEnabled\":{(debugLog ? "true" : "false")}}}");
                Assert.Equal(4321, Service.ReadSettings().ServiceServerPort);
                Assert.Equal(debugLog, Logger.Enabled);
                File.WriteAllText(path, "{\"serviceServerPort\":");
                Assert.ThrowsAny<Exception>(() => Service.ReadSettings());
            }
            finally
            {
                File.WriteAllText(path, shipped);
                Logger.Enabled = wasEnabled;
            }
        }
    }
}
