using System.Net;
using System.Text;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Extensions.InstallationViews;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews;
using DalroVio.Entities.Communication;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Network;
using Newtonsoft.Json;
using Xunit;

namespace Armonia.Tests.InstallationViews
{
    // Desync detection: the plug-in reads the app views the deployed server holds (a 127.0.0.1 peer here) and
    // compares them with the project's, a difference in name, passcode or visibility only being minor.
    [Collection("Caliburn IoC")]
    public class InstallationViewsDesyncTests
    {
        private sealed class Session : IProvideSessionId
        {
            public Guid SessionId { get; } = Guid.NewGuid();
        }

        private static AppViewJson view(string name, uint zone) => new AppViewJson
        {
            Id = 5, Name = name, Code = "", Hidden = false, ShowZones = true,
            Zones = new List<AppZoneJson> { new AppZoneJson { Id = zone, Name = "Bar", AvailableSources = new List<uint> { 1 }, SubZones = new List<uint>() } },
            SubZones = new List<AppSubZoneJson>(), Scenes = new List<AppSceneJson>(), Sources = new List<AppSourceJson>()
        };

        // The server's full app views are fetched from /iv/views/app/full (answer in "Result"),
        // with the project's id in the request, and then compared as the desync check does.
        [Fact]
        public async Task ServerAppViews_AreReadAndCompared()
        {
            var infos = new InstallationViewsWebServerTests.ProjectInfos();
            var old = IoC.GetInstance;
            IoC.GetInstance = (t, k) => t == typeof(IProvideProjectInfos) ? infos : t == typeof(IProvideSessionId) ? new Session() : null;

            var port = InstallationViewsWebServerTests.FreePort();
            using var peer = new HttpListener();
            peer.Prefixes.Add($"http://127.0.0.1:{port}/");
            peer.Start();
            string projectHeader = null;
            var serving = Task.Run(async () =>
            {
                var context = await peer.GetContextAsync();
                projectHeader = context.Request.Headers["Installation-Project-Id"];
                var answer = context.Request.Url.AbsolutePath == "/iv/views/app/full"
                    ? JsonConvert.SerializeObject(new { Result = new[] { view("Lobby", 3) } })
                    : "";
                context.Response.StatusCode = answer.Length > 0 ? 200 : 404;
                var bytes = Encoding.UTF8.GetBytes(answer);
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            });
            var server = new InstSysRemoteDevice(new CommunicationAddress(IPAddress.Loopback), Guid.Empty, DeviceType.Server, "1", "S", "", "", "1.0", "", true,
                (uint)port, 0, new NICDetails("lo", "127.0.0.1", NICState.Online, NICType.Ethernet), true);
            try
            {
                var fromServer = await IvWebSocketHandler.GetFullAppViews(server);
                await serving;

                Assert.Equal(infos.ProjectId.ToString(), projectHeader);
                var remote = Assert.Single(fromServer);
                Assert.True(new List<AppViewJson> { view("Lobby", 3) }.IsEqual(fromServer));
                // Renamed on the server: not equal as such, equal once name, code and hidden flag are left out.
                var renamed = view("Hall", 3);
                Assert.False(renamed.IsEqual(remote));
                renamed.Name = remote.Name = "";
                Assert.True(renamed.IsEqual(remote));
                // Another zone stays a difference.
                Assert.False(view("", 4).IsEqual(remote));
            }
            finally
            {
                peer.Stop();
                IoC.GetInstance = old;
            }
        }

        // A source hidden in the project's view but not in the server's (a priority GPI source) is a difference the
        // desync check sees, not an equal view.
        [Fact]
        public void SourceHiddenOnOneSideOnly_IsADifference()
        {
            var project = view("Lobby", 3);
            var server = view("Lobby", 3);
            project.Sources.Add(new AppSourceJson { Id = 2, Name = "Paging", IsHidden = true, PartialSupportedZones = new List<uint>() });
            server.Sources.Add(new AppSourceJson { Id = 2, Name = "Paging", IsHidden = false, PartialSupportedZones = new List<uint>() });

            Assert.False(new List<AppViewJson> { project }.IsEqual(new List<AppViewJson> { server }));
        }

        // A server that does not hold the app views (or cannot be reached) gives no list: the check then
        // counts a major difference.
        [Fact]
        public async Task NoServerAnswer_GivesNoAppViews()
        {
            var old = IoC.GetInstance;
            IoC.GetInstance = (t, k) => t == typeof(IProvideProjectInfos) ? new InstallationViewsWebServerTests.ProjectInfos() : t == typeof(IProvideSessionId) ? new Session() : null;
            var server = new InstSysRemoteDevice(new CommunicationAddress(IPAddress.Loopback), Guid.Empty, DeviceType.Server, "1", "S", "", "", "1.0", "", true,
                (uint)InstallationViewsWebServerTests.FreePort(), 0, new NICDetails("lo", "127.0.0.1", NICState.Online, NICType.Ethernet), true);
            try
            {
                Assert.Null(await IvWebSocketHandler.GetFullAppViews(server));
            }
            finally
            {
                IoC.GetInstance = old;
            }
        }
    }
}
