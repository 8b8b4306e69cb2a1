using System.ComponentModel.Composition;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Models.PhysicalControls;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Interfaces;
using DalroVio.Network;
using DalroVio.Plugins;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // The deploy: a project with a views host needs a server; its configuration, scenes and active scene are
    // posted to the server last seen running it (a 127.0.0.1 peer), which then is the deployed server until the undeploy;
    // a server that refuses the configuration fails the deploy with its error and leaves nothing deployed, and so does this
    // PC when the user does not accept it as the server.
    [Collection("Caliburn IoC")]
    public class InstallationSystemDeployTests
    {
        private sealed class Host : IAudioPluginHost, IEntitySystemProvider, IEntityModelPluginHost
        {
            public AudioSystem AudioSystem { get; init; }
            public BaseEntitySystem EntitySystem => AudioSystem;
            public EntityModelManager ModelManager => AudioSystem.ModelManager;
            public ILogWriterManager LogManager => null;
            public string PluginsDirectory => null;
        }

        public class ProjectInfos : DispatchProxy
        {
            public static readonly Guid Id = Guid.NewGuid();
            public static bool ExcludeLocalHost = true;
            protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
            {
                "get_ProjectId" => Id,
                "get_ProjectVersionId" => Guid.Empty,
                "get_ExcludeLocalHost" => ExcludeLocalHost,
                _ => null
            };
        }

        private sealed class Session : IProvideSessionId { public Guid SessionId { get; } = Guid.NewGuid(); }

        // The system mode the link-lost event of a remoteable entity reads (offline, nothing changing).
        public class Mode : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.ReturnType.IsValueType && method.ReturnType != typeof(void) && Nullable.GetUnderlyingType(method.ReturnType) == null
                    ? Activator.CreateInstance(method.ReturnType) : null;
        }

        private static InstSysRemoteDevice Server(int port) => new(new CommunicationAddress(IPAddress.Loopback), Guid.Empty, DeviceType.Server, "S1", "SRV",
            "", "", "1.0", "", true, (uint)port, (uint)port, new NICDetails("lo", "127.0.0.1", NICState.Online, NICType.Ethernet), true);

        // A 127.0.0.1 installation-system server answering each request with the status code the handler gives.
        private static HttpListener StartPeer(out int port, Func<HttpListenerContext, int> handle)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var peer = new HttpListener();
            peer.Prefixes.Add($"http://127.0.0.1:{port}/");
            peer.Start();
            _ = Task.Run(async () =>
            {
                while (peer.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await peer.GetContextAsync(); } catch { return; }
                    ctx.Response.StatusCode = handle(ctx);
                    ctx.Response.Close();
                }
            });
            return peer;
        }

        // The program's audio system with the physical-controls plug-in, its project and session (the commands' headers).
        private static AudioSystem NewSystem()
        {
            var infos = DispatchProxy.Create<IProvideProjectInfos, ProjectInfos>();
            var session = new Session();
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance
                : type == typeof(IProvideSessionId) ? session : type == typeof(IProvideProjectInfos) ? infos
                : type.Name == "IProvideSystemMode" ? DispatchProxy.Create(type, typeof(Mode)) : null;
            var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            var host = new Host { AudioSystem = system };
            var provider = new PIoCServiceProvider(null);
            provider.Container.ComposeExportedValue<IAudioPluginHost>(host);
            provider.Container.ComposeExportedValue<IEntitySystemProvider>(host);
            provider.Container.ComposeExportedValue<IProvideProjectInfos>(infos);
            var plugin = Activator.CreateInstance(typeof(PhysicalControlsPlugin), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { host }, null);
            typeof(Plugin).GetMethod("_Activate", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(plugin, null);
            return system;
        }

        [Fact]
        public async Task Deploy_PostsTheInstallationSystemToTheServer_AndARefusalFailsIt()
        {
            var previous = IoC.GetInstance;
            var manager = InstallationSystemManager.Instance;
            var posts = new List<(string Path, byte[] Body)>();
            var refuse = false;
            using var peer = StartPeer(out var port, ctx =>
            {
                if (ctx.Request.HttpMethod != "POST")
                    return 404;
                using var body = new MemoryStream();
                ctx.Request.InputStream.CopyTo(body);
                lock (posts) posts.Add((ctx.Request.Url!.AbsolutePath, body.ToArray()));
                return refuse && ctx.Request.Url.AbsolutePath == "/deploy" ? 500 : 200;
            });
            var system = NewSystem();

            var server = Server(port);
            TotalConfigurationStatus succeeded = null;
            IEnumerable<DeployErrorInfo> failed = null;
            EventHandler<TotalConfigurationStatus> onSucceed = (s, e) => succeeded = e;
            EventHandler<IEnumerable<DeployErrorInfo>> onFail = (s, e) => failed = e;
            var asked = 0;
            EventHandler<System.ComponentModel.CancelEventArgs> refuseThisPc = (s, e) => { asked++; e.Cancel = true; };
            manager.DeploySucceed += onSucceed;
            manager.DeployFailed += onFail;
            try
            {
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
                Assert.True(system.AddEntity("NORLETOR_STANDALONE", Guid.NewGuid(), out _, StatusOperation.Undefined));
                manager.AddScene(true);
                manager.LastKnownServer = server;

                Assert.True(await manager.TryDeploy());
                Assert.Null(failed);
                Assert.Single(succeeded.Config.ViewsHosts);
                Assert.True(manager.IsDeployed);
                Assert.Same(server, manager.DeployedServer);
                lock (posts)
                {
                    Assert.Equal(new[] { "/deploy", "/deploy/scene", "/deploy/scene/active" }, posts.Select(p => p.Path));
                    var config = ProtoBuf.Serializer.Deserialize<Project4221.Proto.Server.pbConfiguration>(new MemoryStream(posts[0].Body));
                    Assert.Equal((ProjectInfos.Id.ToString(), 1), (config.Id, config.ViewHostDevices.Count));
                    posts.Clear();
                }

                Assert.True(await manager.TryUnDeploy());
                Assert.Equal("/undeploy", Assert.Single(posts).Path);
                Assert.False(manager.IsDeployed);
                Assert.Null(manager.DeployedServer);

                refuse = true;
                succeeded = null;
                Assert.False(await manager.TryDeploy());
                Assert.Null(succeeded);
                Assert.Same(server, Assert.Single(failed).Device);
                Assert.False(manager.IsDeployed);
                Assert.Null(manager.DeployedServer);

                // With no server known, this PC serves the system only once the user accepts it.
                manager.LastKnownServer = null;
                ProjectInfos.ExcludeLocalHost = false;
                manager.DeployConfirmLocalHost += refuseThisPc;
                Assert.False(await manager.TryDeploy());
                Assert.Same(InstSysDiscoveryManager.Instance.LocalHostServer, Assert.Single(failed).Device);
                Assert.Equal(1, asked);
            }
            finally
            {
                manager.DeployConfirmLocalHost -= refuseThisPc;
                ProjectInfos.ExcludeLocalHost = true;
                manager.DeploySucceed -= onSucceed;
                manager.DeployFailed -= onFail;
                manager.LastKnownServer = null;
                manager.DeployedServer = null;
                manager.IsDeployed = false;
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
                system.Dispose();
                peer.Stop();
                IoC.GetInstance = previous;
            }
        }

        // Taking over the project's system running on a server: the scenes of the local configuration are read back from it
        // and its active scene is made the active one, the server is the deployed one, and the deploy that follows sends
        // nothing over it.
        [Fact]
        public async Task ReadDeployed_TakesTheRunningSystemOver()
        {
            var previous = IoC.GetInstance;
            var manager = InstallationSystemManager.Instance;
            var posted = 0;
            var activeId = 0u;
            using var peer = StartPeer(out var port, ctx =>
            {
                if (ctx.Request.HttpMethod == "POST")
                {
                    Interlocked.Increment(ref posted);
                    return 200;
                }
                var path = ctx.Request.Url!.AbsolutePath;
                if (!path.StartsWith("/scene"))
                    return 404;
                var id = path == "/scene" ? activeId : uint.Parse(path.Substring("/scene/".Length));
                var message = new Project4221.Proto.Server.Pbcurrent { IdConfig = "x", Scene = new Project4221.Proto.Server.pbScene { Id = id, Name = "Remote " + id } };
                ProtoBuf.Serializer.Serialize(ctx.Response.OutputStream, message);
                return 200;
            });
            var system = NewSystem();
            var server = Server(port);
            try
            {
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
                Assert.True(system.AddEntity("NORLETOR_STANDALONE", Guid.NewGuid(), out _, StatusOperation.Undefined));
                var local = manager.AddScene(false);
                activeId = local.SceneId;
                var current = manager.GetTotalConfiguration();

                Assert.True(await manager.ReadDeployed(new List<InstSysRemoteDevice> { server }, current));
                var remote = Assert.Single(manager.Scenes);
                Assert.Equal((local.SceneId, "Remote " + local.SceneId), (remote.SceneId, remote.Name));
                Assert.Same(remote, manager.ActiveScene);
                Assert.True(manager.IsDeployed);
                Assert.Same(server, manager.DeployedServer);

                Assert.True(await manager.TryDeploy());
                Assert.Equal(0, posted);
            }
            finally
            {
                manager.LastKnownServer = null;
                manager.DeployedServer = null;
                manager.IsDeployed = false;
                foreach (var s in manager.Scenes.ToList()) manager.RemoveScene(s);
                system.Dispose();
                peer.Stop();
                IoC.GetInstance = previous;
            }
        }
    }
}
