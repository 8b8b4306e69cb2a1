using System.ComponentModel;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.SourceEntity;
using DalroVio.Audio.Models.SourceEntity.Models;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Enums;
using DalroVio.Events;
using DalroVio.Events.Manager;
using DalroVio.Utilities;
using DalroVio.Wrapper.Audinate;
using Xunit;

namespace Armonia.Tests.SourceEntities
{
    // Audio sources: the source model creates the source in the audio system, its channels follow the channel quantity and
    // keep their names through the saved status, and each channel's status follows the Dante transmitter of the same names.
    [Collection("Caliburn IoC")]
    public class SourceEntityTests
    {
        private sealed class Host : IAudioPluginHost, IEntitySystemProvider
        {
            public AudioSystem AudioSystem { get; set; }
            public BaseEntitySystem EntitySystem => AudioSystem;
            public ILogWriterManager LogManager => null;
            public string PluginsDirectory => null;
        }

        // A device's general-purpose input, seen through both GPI contracts as the device blocks are.
        private sealed class Gpi : BlockBase, IGpi, DalroVio.Audio.Common.GPI.IGpi
        {
            private IPhysicalEntity m_Assigned;
            public Gpi(IComponentContainer parent, int index) : base("Gpi" + index, parent) { GlobalIndex = index; }
            public bool IsAssigned => m_Assigned != null;
            public bool TryAssign(IPhysicalEntity control) { if (control != null && m_Assigned != null) return false; m_Assigned = control; return true; }
            public IPhysicalEntity GetAssignedEntity() => m_Assigned;
            DalroVio.Audio.Common.PhysicalEntities.IPhysicalEntity DalroVio.Audio.Common.GPI.IGpi.GetAssignedEntity() => null;
            bool DalroVio.Audio.Common.GPI.IGpi.TryAssign(DalroVio.Audio.Common.PhysicalEntities.IPhysicalEntity control) => false;
        }

        // A device's Dante output: a sharing source channel sets its tap, gain and channel.
        private sealed class DanteOut : BlockBase, IDanteRoute
        {
            public DanteOut(IComponentContainer parent, int index) : base("DanteOut" + index, parent)
            {
                GlobalIndex = index;
                Gain = new Gain(this, new DalroVio.Audio.Components.Details.NumericalChangeableStateDetails(-60.0, 0.0, 0.1, 1.0), x => { });
                Channel = new RemoteableComponent.WithCommand<int>(this, new StateDetails<int>(0), x => { });
                DspTap = new RemoteableComponent.WithCommand<DspTapType>(this, new StateDetails<DspTapType>(DspTapType.DspInputToOutDisabled), x => { });
            }
            public Gain Gain { get; }
            public RemoteableComponent.WithCommand<int> Channel { get; }
            public RestrictedRemoteableComponent.WithCommand<int> MonoMixSecondSource => null;
            public RemoteableComponent.WithCommand<DspTapType> DspTap { get; }
            public RemoteComponent<string> Label => null;
            public EditableComponent<bool> IsAutomatic => null;
            public bool IsShared { get; set; }
            public RemoteComponent<bool> IsAvailable => null;
            public void SetLabel(string label) { }
        }

        private sealed class Device : NotRemoteableEntity, IProvideGpiWrappers, IProvideDanteOuts
        {
            public readonly List<Gpi> Gpis;
            public Device(IEntityModel model, Guid? id) : base(model, id) { Gpis = new() { new Gpi(this, 3), new Gpi(this, 7) }; DanteOuts = new[] { new DanteOut(this, 0) }; }
            public int GpiCount => Gpis.Count;
            public IEnumerable<GpiComponentWrapper> GpiWrappers => Gpis.Select(x => new GpiComponentWrapper(x));
            public IReadOnlyList<IDanteRoute> DanteOuts { get; }
        }

        private sealed class DeviceModel : BaseEntityModel, ISupportDanteRoute
        {
            public int NumberOfDanteOuts => 1;
            public override string Name => "test.gpidevice";
            public override string ShortName => Name;
            public override string Description => Name;
            public override string Category => "Test";
            public override string Manufacturer => "Test";
            public override string UniqueId => Name;
            public override IDeviceFamily DeviceFamily => SourceModelFamily.Istance;
            protected override IEntity InternalCreateEntity(Guid? id) => new Device(this, id);
        }

        // The host's custom-curve library, which every equalizer's monitor looks up: empty here.
        private sealed class Curves : IProvideCustomCurves
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public ReadOnlyCaliburnBindableCollection<ICustomCurve> CustomCurves { get; } = new(new BindableCollection<ICustomCurve>());
            public ReadOnlyCaliburnBindableCollection<ICustomCurve> SelectedCustomCurves => CustomCurves;
            public ICustomCurve SelectedCustomCurve => null;
            public ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves => null;
            public string LastSelectedEqId { get; set; }
            public bool IsEqInteractionEnabled { get; set; }
            public string EqInteractionDisabledReason { get; set; }
            public void AddCustomCurve(ICustomCurve curve) { }
            public void RemoveCustomCurve(ICustomCurve curve) { }
            public void RemoveCustomCurve(IEnumerable<ICustomCurve> curves) { }
            public void SelectCustomCurve(ICustomCurve curve) { }
            public void SelectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
            public void DeselectCustomCurve(ICustomCurve curve) { }
            public void DeselectCustomCurveRange(IEnumerable<ICustomCurve> curves) { }
            public void DeselectAllCustomCurves() { }
        }

        private static void WithSystem(Action<AudioSystem> test)
        {
            var oldGetInstance = IoC.GetInstance;
            try
            {
                var host = new Host();
                IoC.GetInstance = (type, key) => type == typeof(IAudioPluginHost) ? host : type == typeof(IEventManager) ? EventManager.Istance : null;
                using var system = new AudioSystem(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
                system.ModelManager.Add(new SourceEntityModel());
                system.ModelManager.Add(new PrioritySourceGpiModel());
                system.ModelManager.Add(new DeviceModel());
                host.AudioSystem = system;
                var provider = new PIoCServiceProvider(null);
                provider.Container.ComposeExportedValue<IAudioPluginHost>(host);
                provider.Container.ComposeExportedValue<IEntitySystemProvider>(host);
                provider.Container.ComposeExportedValue<IProvideCustomCurves>(new Curves());
                test(system);
            }
            finally
            {
                IoC.GetInstance = oldGetInstance;
            }
        }

        private static SourceEntity AddSource(AudioSystem system, string name)
        {
            Assert.True(system.AddEntity(SourceEntityModel.UNIQUE_ID, Guid.NewGuid(), out var added, StatusOperation.Undefined));
            var source = Assert.IsType<SourceEntity>(added);
            source.Name = name;
            return source;
        }

        // Channels follow the quantity; a name is cleaned, a name another channel has is refused; the channels
        // and their names come back on another source from the saved status; each source takes the next source id.
        [Fact]
        public void Channels_FollowQuantity_AndComeBackFromStatus()
        {
            WithSystem(system =>
            {
                var source = AddSource(system, "Stage");
                source.ChannelQuantity.EditableState = 3;
                Assert.Equal(new[] { 0, 1, 2 }, source.Channels.Select(c => c.Index));
                source.Channels[0].Name = "Mix.L";
                source.Channels[1].Name = "mix_l";
                Assert.Equal("Mix_L", source.Channels[0].Name);
                Assert.Null(source.Channels[1].Name);
                source.ChannelQuantity.EditableState = 1;
                Assert.Single(source.Channels);

                var status = source.GetStatus(StatusOperation.System);
                var other = AddSource(system, "Other");
                Assert.Equal(source.SourceId + 1, other.SourceId);
                other.SetStatus(status, StatusOperation.System);
                Assert.Equal("Mix_L", Assert.Single(other.Channels).Name);
                Assert.Equal(source.SourceId, other.SourceId);
            });
        }

        // A channel is paired with the Dante transmitter channel whose device and label carry the source's and the channel's
        // names: without a session it is DeviceOffline, Online while the transmitter is there, Offline once the device goes.
        [Fact]
        public void ChannelStatus_FollowsTheTransmitterOfTheSameNames()
        {
            WithSystem(system =>
            {
                var deviceName = "Src" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var source = AddSource(system, deviceName);
                source.ChannelQuantity.EditableState = 1;
                var channel = source.Channels[0];
                channel.Name = "Mic1";
                Assert.Equal(SourceChannelStatus.DeviceOffline, channel.Status);
                try
                {
                    var device = DanteApiManager.Instance.AddOfflineDevice(deviceName);
                    device.AddOfflineDeviceTxChannel("Mic1");
                    Assert.Equal(SourceChannelStatus.Online, channel.Status);
                }
                finally
                {
                    DanteApiManager.Instance.RemoveDeviceUserCreated(deviceName);
                }
                Assert.Equal(SourceChannelStatus.Offline, channel.Status);
                system.RemoveEntity(source);
            });
        }

        // Once a channel is stable, any other state reads as an update; an update does not fall back to undefined.
        [Fact]
        public void ChannelStatus_StableTurnsToUpdate_UpdateKeptOverUndefined()
        {
            WithSystem(system =>
            {
                var source = AddSource(system, "Rules");
                source.ChannelQuantity.EditableState = 1;
                var channel = source.Channels[0];
                channel.UpdateStatus(SourceChannelStatus.Stabilized);
                channel.UpdateStatus(SourceChannelStatus.Online);
                Assert.Equal(SourceChannelStatus.Update, channel.Status);
                channel.UpdateStatus(SourceChannelStatus.Undefined);
                Assert.Equal(SourceChannelStatus.Update, channel.Status);
                system.RemoveEntity(source);
            });
        }

        // A channel shares its linked amplifier's one free Dante output, and turning sharing off frees that output
        // again and keeps the amplifier linked.
        [Fact]
        public void ChannelSharing_TakesTheFreeOutput_AndGivesItBack()
        {
            WithSystem(system =>
            {
                Assert.True(system.AddEntity("test.gpidevice", Guid.NewGuid(), out var added, StatusOperation.Undefined));
                var output = ((Device)added).DanteOuts[0];
                var source = AddSource(system, "Shared");
                source.ChannelQuantity.EditableState = 1;
                var channel = source.Channels[0];
                channel.UpdateLinkedAmplifiers(new[] { added.Id });
                channel.Sharing = true;
                Assert.Equal(DspTapType.DirectDanteInput06ToOut, output.DspTap.EditableState);
                channel.Sharing = false;
                Assert.False(channel.Sharing);
                Assert.Equal(DspTapType.DspInputToOutDisabled, output.DspTap.EditableState);
                Assert.Equal(new[] { added.Id }, channel.AssociatedAmplifiersId);
                system.RemoveEntity(source);
            });
        }

        // A channel linked to an amplifier with sharing off (no output saved) comes back from its saved status,
        // the amplifier still linked.
        [Fact]
        public void ChannelLinkedWithoutSharing_ComesBackFromStatus()
        {
            WithSystem(system =>
            {
                Assert.True(system.AddEntity("test.gpidevice", Guid.NewGuid(), out var added, StatusOperation.Undefined));
                var source = AddSource(system, "Linked");
                source.ChannelQuantity.EditableState = 1;
                var channel = source.Channels[0];
                channel.UpdateLinkedAmplifiers(new[] { added.Id });

                channel.SetStatus(channel.GetStatus(StatusOperation.System), StatusOperation.System);

                Assert.Equal(new[] { added.Id }, channel.AssociatedAmplifiersId);
                Assert.False(channel.Sharing);
                system.RemoveEntity(source);
            });
        }

        // Priority input: the priority source takes one GPI of a device, saves it as "<device id>_<GPI global
        // index>" and takes the same GPI back on another priority source; a second source gets the next control id; the
        // source is hidden in the installation system, and taking the GPI frees it for others when the source is reset.
        [Fact]
        public void PrioritySource_LinksItsGpi_ThroughTheSavedStatus()
        {
            WithSystem(system =>
            {
                Assert.True(system.AddEntity("test.gpidevice", Guid.NewGuid(), out var added, StatusOperation.Undefined));
                var device = (Device)added;
                Assert.True(system.AddEntity(PrioritySourceGpiModel.UNIQUE_ID, Guid.NewGuid(), out var first, StatusOperation.Undefined));
                var priority = Assert.IsType<PrioritySourceGpiEntity>(first);
                priority.AssignedGpi = device.Gpis[1];
                Assert.Same(priority, device.Gpis[1].GetAssignedEntity());
                Assert.True(((IInstSysStatusAware<SourceStatus>)priority).GetInstallSysStatus().IsHidden);

                var status = priority.GetStatus(StatusOperation.System);
                Assert.Equal(device.Id + "_7", status.Registry["AssignedGpi"]);
                priority.Reset();
                Assert.False(device.Gpis[1].IsAssigned);

                Assert.True(system.AddEntity(PrioritySourceGpiModel.UNIQUE_ID, Guid.NewGuid(), out var second, StatusOperation.Undefined));
                var other = (PrioritySourceGpiEntity)second;
                Assert.Equal(priority.PhysicalEntityId + 1, other.PhysicalEntityId);
                other.SetStatus(status, StatusOperation.System);
                Assert.Same(device.Gpis[1], other.AssignedGpi);
            });
        }
    }
}
