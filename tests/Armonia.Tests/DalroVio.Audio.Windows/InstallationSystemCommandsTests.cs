using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Windows.InstallSys.Commands;
using DalroVio;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Interfaces;
using DalroVio.Network;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // Commands to the deployed installation-system server, on a 127.0.0.1 peer: gains wait in a 75 ms queue
    // where a newer value for the same target replaces the older, other commands go at once, all with the session and
    // project headers; a local edit is sent only while the entity is not being synchronized from the server.
    [Collection("Caliburn IoC")]
    public class InstallationSystemCommandsTests
    {
        public class ProjectInfos : DispatchProxy
        {
            public static readonly Guid Id = Guid.NewGuid();
            protected override object Invoke(MethodInfo method, object[] args) => method.Name == "get_ProjectId" ? Id : null;
        }

        private sealed class Session : IProvideSessionId { public Guid SessionId { get; } = Guid.NewGuid(); }

        private sealed class Family : DeviceFamily { public Family() : base("9c1d7e35-5a0b-4f0e-8d43-2b6f1c7a9e52") { } }

        private sealed class Model : BaseEntityModel
        {
            public override string Name => "Zone";
            public override string ShortName => "Z";
            public override string Description => "Zone";
            public override string Category => "Test";
            public override string Manufacturer => "Test";
            public override string UniqueId => "test.zone";
            public override IDeviceFamily DeviceFamily { get; } = new Family();
            protected override IEntity InternalCreateEntity(Guid? id) => new Synchronizable(this);
        }

        private sealed class Synchronizable : NotRemoteableEntity, I4221SyncrhonizableEntity
        {
            public Synchronizable(IEntityModel model) : base(model, Guid.NewGuid()) { }
            public ThreadSafe<bool> IsSyncronizingFrom4221 { get; } = new(false);
        }

        [Fact]
        public async Task GainsAreCoalesced_OtherCommandsGoAtOnce_AndServerEchoesAreNotSent()
        {
            var previous = IoC.GetInstance;
            var session = new Session();
            var infos = DispatchProxy.Create<IProvideProjectInfos, ProjectInfos>();
            IoC.GetInstance = (type, key) => type == typeof(IProvideSessionId) ? session : type == typeof(IProvideProjectInfos) ? infos : null;
            var manager = InstallationSystemManager.Instance;

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var peer = new HttpListener();
            peer.Prefixes.Add($"http://127.0.0.1:{port}/");
            peer.Start();
            var puts = new List<(string Path, string Client, string Project)>();
            _ = Task.Run(async () =>
            {
                while (peer.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await peer.GetContextAsync(); } catch { return; }
                    if (ctx.Request.HttpMethod == "PUT")
                        lock (puts) puts.Add((ctx.Request.Url!.AbsolutePath, ctx.Request.Headers["Installation-Client-Id"], ctx.Request.Headers["Installation-Project-Id"]));
                    ctx.Response.StatusCode = 200;
                    ctx.Response.Close();
                }
            });
            try
            {
                manager.DeployedServer = new InstSysRemoteDevice(new CommunicationAddress(IPAddress.Loopback), Guid.Empty, DeviceType.Server, "S1", "SRV", "", "", "1.0", "", true, (uint)port, (uint)port, new NICDetails("lo", "127.0.0.1", NICState.Online, NICType.Ethernet), true);
                manager.IsDeployed = true;

                await InstallationSystemCommandsHelper.SetSpeakerGain(3, -10);
                await InstallationSystemCommandsHelper.SetSpeakerGain(3, -6.5);
                await InstallationSystemCommandsHelper.SetZoneGain(5, -3);
                Assert.True(await InstallationSystemCommandsHelper.SetSpeakerMute(3, true));

                var entity = new Synchronizable(new Model());
                Assert.True(InstallationSystemCommandsHelper.SetInstSysParameter(true, entity, v => InstallationSystemCommandsHelper.SetZoneMute(5, v).Wait(), v => true));
                entity.IsSyncronizingFrom4221.Value = true;
                Assert.True(InstallationSystemCommandsHelper.SetInstSysParameter(false, entity, v => InstallationSystemCommandsHelper.SetZoneMute(6, v).Wait(), v => true));

                for (var i = 0; i < 50 && puts.Count < 4; i++) await Task.Delay(100);
                await Task.Delay(300);
                lock (puts)
                {
                    Assert.Equal(new[] { "/speaker/gain/3/-6.5", "/speaker/mute/3/True", "/zone/gain/5/-3", "/zone/mute/5/True" }, puts.Select(p => p.Path).OrderBy(p => p));
                    Assert.All(puts, p => Assert.Equal((session.SessionId.ToString(), ProjectInfos.Id.ToString()), (p.Client, p.Project)));
                }
            }
            finally
            {
                manager.IsDeployed = false;
                manager.DeployedServer = null;
                peer.Stop();
                IoC.GetInstance = previous;
            }
        }
    }
}
