using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Entities.Communication;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Interfaces;
using DalroVio.Network;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // The serverfull update manager: once the project is deployed to a server, the audio system keeps a web
    // socket to it (subscribed with the session id and each protocol) and applies the "PROTOCOL/json" state frames it
    // pushes: the server's scene list and current scene, and its forced standby. The server is a 127.0.0.1 peer.
    [Collection("Caliburn IoC")]
    public class ServerfullUpdateManagerTests
    {
        [Export(typeof(IProvideSessionId))]
        public sealed class Session : IProvideSessionId
        {
            public static readonly Guid Id = Guid.NewGuid();
            public Guid SessionId => Id;
        }

        [Fact]
        public async Task DeployedServerStateFrames_UpdateScenesAndStandby()
        {
            var previous = IoC.GetInstance;
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : null;
            new PIoCServiceProvider(new[] { new TypeCatalog(typeof(Session)) });
            var manager = InstallationSystemManager.Instance;
            foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
            var stale = manager.AddScene(true);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using var peer = new HttpListener();
            peer.Prefixes.Add($"http://127.0.0.1:{port}/");
            peer.Start();
            var query = new TaskCompletionSource<string>();
            _ = Task.Run(async () =>
            {
                var ctx = await peer.GetContextAsync();
                query.TrySetResult(ctx.Request.Url!.Query);
                var ws = (await ctx.AcceptWebSocketAsync(null)).WebSocket;
                var frame = "state_update/{\"Scene\":{\"Scenes\":[{\"Id\":7,\"Name\":\"Night\"}],\"Current\":{\"Id\":7,\"IsModified\":true}},\"Power\":{\"ForcedStandby\":true}}";
                await ws.SendAsync(Encoding.UTF8.GetBytes(frame), WebSocketMessageType.Text, true, CancellationToken.None);
                await ws.ReceiveAsync(new byte[16], CancellationToken.None);
            });

            var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            try
            {
                manager.DeployedServer = new InstSysRemoteDevice(new CommunicationAddress(IPAddress.Loopback), Guid.Empty, DeviceType.Server, "S1", "SRV", "", "", "1.0", "", true, (uint)port, (uint)port, new NICDetails("lo", "127.0.0.1", NICState.Online, NICType.Ethernet), true);

                var q = await query.Task.WaitAsync(TimeSpan.FromSeconds(10));
                Assert.Contains($"clientId={Session.Id}", q);
                Assert.Contains("protocols=STATE_UPDATE", q);
                Assert.Contains("protocols=CONFIG_UPDATE", q);

                for (var i = 0; i < 100 && !manager.IsSystemStandbyTriggered; i++) await Task.Delay(100);
                Assert.True(manager.IsSystemStandbyTriggered);
                var night = Assert.Single(manager.Scenes);
                Assert.Equal(7u, night.SceneId);
                Assert.Equal("Night", night.Name);
                Assert.Same(night, manager.ActiveScene);
                Assert.True(manager.IsActiveSceneModified);
                Assert.DoesNotContain(stale, manager.Scenes);
            }
            finally
            {
                system.Dispose();
                manager.DeployedServer = null;
                manager.IsSystemStandbyTriggered = false;
                manager.IsActiveSceneModified = false;
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
                peer.Stop();
                IoC.GetInstance = previous;
            }
        }
    }
}
