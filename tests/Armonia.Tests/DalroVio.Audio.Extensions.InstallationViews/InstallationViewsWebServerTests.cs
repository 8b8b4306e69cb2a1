using System.Net;
using System.Net.Sockets;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews;
using DalroVio.Audio.Extensions.InstallationViews.Server;
using DalroVio.Audio.Windows;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Interfaces;
using DalroVio.WebSDK.WebApi;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Armonia.Tests.InstallationViews
{
    // The installation views' web server as the plug-in starts it (WebWorker<Startup>), here on this machine's
    // 127.0.0.1 and a free port, called as the web client calls it.
    [Collection("Caliburn IoC")]
    public class InstallationViewsWebServerTests
    {
        internal sealed class Host : IAudioPluginHost
        {
            public AudioSystem AudioSystem { get; init; }
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public string PluginsDirectory => null;
        }

        internal sealed class ProjectInfos : IProvideProjectInfos
        {
#pragma warning disable 67
            public event EventHandler<ValueChangedEventArgs<Guid>> ProjectIdChanged;
            public event EventHandler<ValueChangedEventArgs<Guid>> ProjectVersionIdChanged { add { } remove { } }
#pragma warning restore 67
            public string ProjectName => "Museum";
            public Guid ProjectId { get; init; } = Guid.NewGuid();
            public Guid ProjectVersionId => Guid.Empty;
            public Guid ProjectFolderId => Guid.Empty;
            public bool IsCloudProject => false;
            public string ProjectCompany => "Acme";
            public string ProjectLocation => "Hall B";
            public string ProjectLatLon => "45.1,9.2";
            public string ProjectNotes => "";
            public string ProjectType => "";
            public string ContactCompany => "Acme";
            public string ContactEmail => "ops@example.org";
            public string ContactName => "Ann";
            public string ContactPhone => "123";
            public DateTime LastModifiedDateTime { get; set; }
            public bool ExcludeLocalHost { get; set; }
            public int ViewsHostsSort { get; set; }
            public bool ViewsHostsIsSortAsc { get; set; }
            public bool IsShownViewsHostTab { get; set; }
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // The web client reads its settings, the project and the zone limits, and the client's own
        // files (any path below webapp/views is the client's start page).
        [Fact]
        public async Task WebClientIsServedWithItsApi()
        {
            var old = IoC.GetInstance;
            IoC.GetInstance = (t, k) => t == typeof(IEventManager) ? EventManager.Istance : null;
            using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            var host = new Host { AudioSystem = system };
            var infos = new ProjectInfos();
            IoC.GetInstance = (t, k) => t == typeof(IAudioPluginHost) ? host : t == typeof(IProvideProjectInfos) ? infos : t == typeof(IEventManager) ? EventManager.Istance : null;

            var page = Path.Combine(InstallationViewsPlugin.GetTempWebClientFolder(), "index.html");
            File.WriteAllText(page, "<html>installation views</html>");
            var port = FreePort();
            var worker = new WebWorker<Startup>("http://127.0.0.1", port.ToString());
            try
            {
                worker.StartWebServer();
                using var http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };

                Assert.Equal(40404, (int)JObject.Parse(await http.GetStringAsync("settings"))["wsPort"]);

                var project = JObject.Parse(await http.GetStringAsync("project/info"));
                Assert.Equal("Museum", (string)project["Name"]);
                Assert.Equal("ops@example.org", (string)project["Contacts"][0]["Email"]);

                var zones = JObject.Parse(await http.GetStringAsync("limit/zone/all/gain"));
                Assert.Equal(1d, (double)zones["DefaultLimit"]["Max"], 9);
                Assert.Empty((JArray)zones["Limits"]);
                // An unknown zone answers the default range, not 404.
                Assert.Equal(1d, (double)JObject.Parse(await http.GetStringAsync("limit/zone/9/gain"))["Max"], 9);

                Assert.Contains("installation views", await http.GetStringAsync("webapp/"));
                Assert.Contains("installation views", await http.GetStringAsync("webapp/views/7"));
                Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync("webapp/missing.js")).StatusCode);
            }
            finally
            {
                worker.StopWebServer(10000);
                File.Delete(page);
                IoC.GetInstance = old;
            }

            Assert.False(worker.Running);
        }
    }
}
