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
    // The deploy (042-instsys): a project with a views host needs a server; its configuration, scenes and active scene are
    // posted to the server last seen running it (a 127.0.0.1 peer), which then is the deployed server until the undeploy;
    // a server that refuses the configuration fails the deploy with its error and leaves nothing deployed.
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
            protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
            {
                "get_ProjectId" => Id,
                "get_ProjectVersionId" => Guid.Empty,
                "get_ExcludeLocalHost" => true,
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

        [Fact]
        public async Task Deploy_PostsTheInstallationSystemToTheServer_AndARefusalFailsIt()
        {
            var previous = IoC.GetInstance;
            var manager = InstallationSystemManager.Instance;
            var infos = DispatchProxy.Create<IProvideProjectInfos, ProjectInfos>();
            var session = new Session();
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance
                : type == typeof(IProvideSessionId) ? session : type == typeof(IProvideProjectInfos) ? infos
                : type.Name == "IProvideSystemMode" ? DispatchProxy.Create(type, typeof(Mode)) : null;

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var peer = new HttpListener();
            peer.Prefixes.Add($"http://127.0.0.1:{port}/");
            peer.Start();
            var posts = new List<(string Path, byte[] Body)>();
            var refuse = false;
            _ = Task.Run(async () =>
            {
                while (peer.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await peer.GetContextAsync(); } catch { return; }
                    if (ctx.Request.HttpMethod == "POST")
                    {
                        using var body = new MemoryStream();
                        ctx.Request.InputStream.CopyTo(body);
                        lock (posts) posts.Add((ctx.Request.Url!.AbsolutePath, body.ToArray()));
                        ctx.Response.StatusCode = refuse && ctx.Request.Url.AbsolutePath == "/deploy" ? 500 : 200;
                    }
                    else
                        ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
            });

            var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            var host = new Host { AudioSystem = system };
            var provider = new PIoCServiceProvider(null);
            provider.Container.ComposeExportedValue<IAudioPluginHost>(host);
            provider.Container.ComposeExportedValue<IEntitySystemProvider>(host);
            provider.Container.ComposeExportedValue<IProvideProjectInfos>(infos);
            var plugin = Activator.CreateInstance(typeof(PhysicalControlsPlugin), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { host }, null);
            typeof(Plugin).GetMethod("_Activate", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(plugin, null);

            var server = new InstSysRemoteDevice(new CommunicationAddress(IPAddress.Loopback), Guid.Empty, DeviceType.Server, "S1", "SRV", "", "", "1.0", "",
                true, (uint)port, (uint)port, new NICDetails("lo", "127.0.0.1", NICState.Online, NICType.Ethernet), true);
            TotalConfigurationStatus succeeded = null;
            IEnumerable<DeployErrorInfo> failed = null;
            EventHandler<TotalConfigurationStatus> onSucceed = (s, e) => succeeded = e;
            EventHandler<IEnumerable<DeployErrorInfo>> onFail = (s, e) => failed = e;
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
            }
            finally
            {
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
    }
}
