using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Net;
using System.Reflection;
using System.Text;
using Armonia.Tests.Http4221;
using Caliburn.Micro;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Models.PhysicalControls;
using DalroVio.Audio.Models.PhysicalControls.Models;
using DalroVio.Audio.Models.PhysicalControls.ViewModels;
using DalroVio.Audio.Protocols.Http4221;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Plugins;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.PhysicalControlsUI
{
    [Collection("Caliburn IoC")]
    public class VersoEthernetViewModelTests
    {
        private sealed class Host : IAudioPluginHost, IEntitySystemProvider, IEntityModelPluginHost
        {
            public AudioSystem AudioSystem { get; init; }
            public BaseEntitySystem EntitySystem => AudioSystem;
            public EntityModelManager ModelManager => AudioSystem.ModelManager;
            public ILogWriterManager LogManager => null;
            public string PluginsDirectory => null;
        }

        private sealed class Mode : IProvideSystemMode
        {
            public event EventHandler<EventArgsWrapper<SystemMode>> SystemModeChanged { add { } remove { } }
            public SystemMode SystemMode => default;
            public bool SyncOnStartup { get; set; }
            public Task<bool> TrySetSystemMode(SystemMode mode) => Task.FromResult(false);
            public SystemMode? WhatIsChangingTo() => null;
        }

        // Links the entity as the entity system does when discovery finds its device ("<model>|<serial>").
        private sealed class Linker : RemoteableEntityLinker
        {
            public void Link(RemoteableEntity entity, bool active) => SignalLinked(entity, "VRS|42", "comm-1", "proto", active, CommunicationAddress.Empty, "", "1.0", Guid.Empty);
        }

        // The Verso made from the model the physical-controls plug-in registers (its activation as in the DalroVio.Audio.Models.PhysicalControls tests),
        // linked to its device; the test is the link and collects the commands the Verso sends.
        private static (AudioSystem, VersoEntity, BlockingCollection<Command>) LinkedVerso(bool active)
        {
            Host host = null;
            IoC.GetInstance = (type, key) => type == typeof(IEventManager) ? EventManager.Istance : type == typeof(IAudioPluginHost) ? host
                : type == typeof(IProvideSystemMode) ? new Mode() : null;
            host = new Host { AudioSystem = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1)) };
            var provider = new PIoCServiceProvider(null);
            provider.Container.ComposeExportedValue<IAudioPluginHost>(host);
            provider.Container.ComposeExportedValue<IEntitySystemProvider>(host);
            provider.Container.ComposeExportedValue<ICommunicationManager>(host.AudioSystem.CommunicationManager);
            var plugin = Activator.CreateInstance(typeof(PhysicalControlsPlugin), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { host }, null);
            typeof(Plugin).GetMethod("_Activate", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(plugin, null);

            Assert.True(host.AudioSystem.AddEntity(VersoModel.UNIQUE_ID, Guid.NewGuid(), out var verso, StatusOperation.Undefined));
            var sent = new BlockingCollection<Command>();
            ((VersoEntity)verso).CommandInvoked += (s, a) => sent.Add(a.Command);
            new Linker().Link((VersoEntity)verso, active);
            return (host.AudioSystem, (VersoEntity)verso, sent);
        }

        // The Ethernet cards of the Verso's screen as the physical-controls UI plug-in exports it (its network card holds them).
        private static (VersoEthernetViewModel, VersoCloudEthernetViewModel) Cards(VersoEntity verso)
        {
            var screen = new DalroVio.Audio.Models.PhysicalControls.VersoEntityViewModel { Model = verso };
            GC.SuppressFinalize(screen); // the screen's disposal reaches for the WPF dispatcher, which the test host lacks
            return (screen.NetworkConfig.Eth0, screen.NetworkConfig.Eth1);
        }

        // Ends the test's system: the Verso's events stop being watched first, so that the link-lost check it delayed
        // does not run after the test, when IoC no longer answers it.
        private sealed class Stopped(AudioSystem system, VersoEntity verso) : IDisposable
        {
            public void Dispose()
            {
                EventManager.Istance.StopMonitoring(verso);
                system.Dispose();
            }
        }

        // A command goes through the Verso's HTTP handler to the device on 127.0.0.1, and its answer back to the Verso.
        private static string Exchange(VersoEntity verso, Command command, string answer)
        {
            var (request, body, operations) = HttpDevice.Exchange(new VersoProtocolHandler(), command, HttpStatusCode.OK, answer);
            operations.Single().Command = command;
            verso.Execute(operations.Single());
            return request + " " + body;
        }

        private static Command NextSet(BlockingCollection<Command> sent)
        {
            while (sent.TryTake(out var command, 5000))
                if (command is SetNetworkingConfigurationCommand) return command;
            throw new TimeoutException("no network settings were sent");
        }

        // Ends when the card is done applying (IsApplyingChanges back to false).
        private static Task Applied(INotifyPropertyChanged card)
        {
            var done = new TaskCompletionSource();
            card.PropertyChanged += (s, e) => { if (e.PropertyName == "IsApplyingChanges" && !((dynamic)s).IsApplyingChanges) done.TrySetResult(); };
            return done.Task;
        }

        private const string NETWORK = "{\"code\":0,\"result\":{\"interfaces\":[{\"id\":0,\"mode\":2,\"ip\":\"192.168.1.20\",\"netmask\":\"255.255.255.0\"," +
            "\"gateway\":\"192.168.1.1\"},{\"id\":1,\"mode\":1,\"ip\":\"10.0.0.5\",\"netmask\":\"255.0.0.0\",\"gateway\":\"10.0.0.1\"}]," +
            "\"dns\":[\"8.8.8.8\",\"1.1.1.1\"],\"ntp\":[\"pool.ntp.org\"]}}";
        private const string LINKS = "{\"slowMeter\":{\"netmanager.interfacesMeter.0.link\":{\"type\":\"sint\",\"value\":1}," +
            "\"devicedata.#data#.cloudConnectionStatus\":{\"type\":\"sint\",\"value\":1}}}";

        // Verso network settings: the plain and the cloud Ethernet card mirror what the device reports (the
        // cable from its meters web socket); an applied edit reaches the device: a static address with its mask and
        // gateway; on DHCP no address but the cloud card's DNS servers and time server. Once the device accepts, the
        // Verso is busy until its device, dropped for the restart, is found again; the cards realign to the device.
        [Fact]
        public void Cards_MirrorTheDevice_AndAnAppliedEditReachesIt_ThenTheRestartIsAwaited()
        {
            var (system, verso, sent) = LinkedVerso(true);
            using var _ = new Stopped(system, verso);
            var (eth0, eth1) = Cards(verso);
            using var _0 = eth0;
            using var _1 = eth1;

            Exchange(verso, new GetNetworkingConfigurationCommand(), NETWORK);
            var handler = new VersoProtocolHandler();
            var frame = HttpLinkManager.Encapsulate(HttpMessageType.Websocket, HttpLinkManager.GetWebsocketMessageId("/meters/ws"), HttpStatusCode.OK, Encoding.UTF8.GetBytes(LINKS));
            verso.Execute(handler.Convert(null, null, handler.Translate(null, handler.Slice(null, frame, 0, frame.Length).Single())).Single());
            Assert.Equal((NetworkRouting.Static, "192.168.1.20", "255.255.255.0", true), (eth0.NetworkMode, eth0.IpAddress.ToString(), eth0.SubnetMask.ToString(), eth0.CableConnected));
            Assert.Equal((NetworkRouting.Dhcp, "10.0.0.5", "1.1.1.1", "pool.ntp.org", false, true),
                (eth1.NetworkMode, eth1.IpAddress.ToString(), eth1.SecondaryDns.ToString(), eth1.Ntp, eth1.CableConnected, eth1.CloudConnected));

            // The device as discovery listed it; after its restart it is found again.
            var devices = system.CommunicationManager;
            Func<bool> found = () => devices.TryAddRemoteEntity("comm-1", "VRS|42", "proto", VersoModel.UNIQUE_ID, "", "42");
            Assert.True(found());
            devices.RemoteEntityRemoved += (s, e) => found();
            var wasBusy = false;
            verso.PropertyChanged += (s, e) => wasBusy |= verso.IsBusy;

            var applied = Task.WhenAll(Applied(eth0), Applied(eth1));
            eth0.Edit();
            eth0.IpAddress = IPAddress.Parse("192.168.1.30");
            eth0.ConfirmEdit();
            Assert.Equal("PUT /network {\"interfaces\":[{\"id\":0,\"mode\":2,\"ip\":\"192.168.1.30\",\"netmask\":\"255.255.255.0\",\"gateway\":\"192.168.1.1\"}]}",
                Exchange(verso, NextSet(sent), "{\"code\":0}"));
            eth1.Edit();
            eth1.ConfirmEdit();
            Assert.Equal("PUT /network {\"interfaces\":[{\"id\":1,\"mode\":1,\"dns\":[\"8.8.8.8\",\"1.1.1.1\"]}],\"ntp\":[\"pool.ntp.org\"]}",
                Exchange(verso, NextSet(sent), "{\"code\":0}"));

            Assert.True(applied.Wait(30000), "the restart was not awaited to its end");
            Assert.True(wasBusy);
            Assert.False(verso.IsBusy);
            Assert.Contains(devices.RemoteEntities, d => d.UniqueId == "VRS|42");
            Assert.Equal("192.168.1.20", eth0.IpAddress.ToString());
        }

        // The check: an edit applied while the device's link is down is not sent and no restart is awaited; the card
        // keeps the edit.
        [Fact]
        public void EditAppliedWhileTheDeviceIsOffline_IsNotSent_AndTheCardKeepsIt()
        {
            var (system, verso, sent) = LinkedVerso(false);
            using var _ = new Stopped(system, verso);
            var (eth0, eth1) = Cards(verso);
            using var _0 = eth0;
            using var _1 = eth1;

            var applied = Applied(eth0);
            eth0.Edit();
            eth0.IpAddress = IPAddress.Parse("192.168.1.30");
            eth0.ConfirmEdit();

            Assert.True(applied.Wait(5000));
            Assert.Empty(sent);
            Assert.False(verso.IsBusy);
            Assert.Equal("192.168.1.30", eth0.IpAddress.ToString());
        }
    }
}
