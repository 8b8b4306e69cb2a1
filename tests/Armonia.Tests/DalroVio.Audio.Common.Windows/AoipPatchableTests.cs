using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels.Sources;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Interfaces;
using DalroVio.ComponentModel;
using DalroVio.Globalization;
using DalroVio.Globalization.Interfaces;
using DalroVio.Utilities;
using DalroVio.Wrapper.Audinate.Enums;
using Xunit;

namespace Armonia.Tests.AudioCommonWindows
{
    [Collection("Caliburn IoC")]
    public class AoipPatchableTests
    {
        // The program's culture host, which the warning text is localised in.
        [Export(typeof(ICultureHost))]
        public class CultureHost : ICultureHost
        {
            public event EventHandler<ValueChangedEventArgs<CultureInfo>> CultureChanged { add { } remove { } }
            public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;
            public MeasureSystem MeasureSystem { get; set; }
            public ReadOnlyCollection<MeasureSystem> AvailableMeasureSystems => new(new List<MeasureSystem>());
            public CultureInfo DefaultCulture => CultureInfo.InvariantCulture;
        }

        public AoipPatchableTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(CultureHost)) });

        // A Dante device model that allows raw AES67 patching from a firmware on.
        private sealed class Model : BaseEntityModel.ComponentAware, ISupportAes67RawPatchingOverDante
        {
            public override string Name => "dante amp";
            public override string ShortName => "dante amp";
            public override string Description => "dante amp";
            public override string Category => "amp";
            public override string Manufacturer => "amp";
            public override string UniqueId => "dante amp";
            public FirmwareVersion MinFwVersionForAes67RawPatchingOverDante { get; set; } = FirmwareVersion.Parse("2.0");
            protected override IEntity InternalCreateEntity(Guid? id) => new Device(this);
            protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) { details = null; return false; }
            protected override bool TryExtractStateDetails(Enum id, out IStateDetails details) { details = null; return false; }
        }

        // The device: its Dante name and AES67 switch, and its firmware.
        private sealed class Device : NotRemoteableEntity, IProvideDanteInfo, IFirmwareVersionsAwareComponentContainer
        {
            private FirmwareVersion m_firmware = FirmwareVersion.Parse("1.5");
            public Device(Model model) : base(model, Guid.NewGuid())
            {
                DanteName = new RemoteComponent<string>(this, new StateDetails<string>("amp-1"), nameof(DanteName));
                DanteAes67Enable = new RemoteComponent<bool>(this, new StateDetails<bool>(false), nameof(DanteAes67Enable));
            }
            public RemoteComponent<string> DanteName { get; }
            public RemoteComponent<bool> DanteAes67Enable { get; }
            public FirmwareVersion FirmwareVersion { get => m_firmware; set { m_firmware = value; OnPropertyChanged(nameof(FirmwareVersion)); } }
            public bool RefreshDanteName() => false;
            public bool ShouldUpdateDanteFw() => false;
        }

        // The device's input block: the presence and meter ranges its sources ask for.
        private sealed class Inputs : BlockBase
        {
            public Inputs(Device device) : base("inputs", device) { }

            protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) =>
                typeof(T) == typeof(bool) ? (IStateDetails<T>)(object)new StateDetails<bool>(false)
                : typeof(T) == typeof(double) ? (IStateDetails<T>)(object)new StateDetails<double>(0) : null;
        }

        // Raw AES67 patching on a Dante input: only with AES67 on and a firmware past the model's minimum (else a
        // warning); a failing receive status shows as the source's error, naming the tapped device.
        [Fact]
        public void RawPatchingFollowsAes67AndFirmware_ErrorFollowsRxStatus()
        {
            var device = new Device(new Model());
            var source = new DigitalSignalSource("dante1", new Inputs(device));
            using var vm = new AoipPatchableViewModel(new DanteSourceWrapper(source));

            Assert.Equal(AoipType.Dante, vm.AoipType);
            Assert.Equal("amp-1", vm.AoipName);
            Assert.False(vm.AllowAes67RawPatchOnDante);
            Assert.Null(vm.Aes67RawPatchOnDanteWarningMessage);

            device.DanteAes67Enable.UpdateRemoteState(true);
            Assert.False(vm.AllowAes67RawPatchOnDante);
            Assert.NotNull(vm.Aes67RawPatchOnDanteWarningMessage);

            device.FirmwareVersion = FirmwareVersion.Parse("2.0");
            Assert.False(vm.AllowAes67RawPatchOnDante);
            device.FirmwareVersion = FirmwareVersion.Parse("2.1");
            Assert.True(vm.AllowAes67RawPatchOnDante);
            Assert.Null(vm.Aes67RawPatchOnDanteWarningMessage);

            Assert.Equal(StatusSeverity.Ok, vm.ErrorStatus);
            source.TappingStatus.UpdateRemoteState(RxStatus.NoConnection);
            Assert.Equal(StatusSeverity.Error, vm.ErrorStatus);
            source.TappingStatus.UpdateRemoteState(RxStatus.Dynamic);
            Assert.Equal(StatusSeverity.Ok, vm.ErrorStatus);
            Assert.Null(vm.ErrorDescription);
        }
    }
}
