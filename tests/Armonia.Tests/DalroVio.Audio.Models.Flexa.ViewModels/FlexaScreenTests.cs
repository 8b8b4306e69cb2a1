using System.ComponentModel.Composition.Hosting;
using System.Data;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Utilities;
using DalroVio.WebSDK.OEM.Enums;
using DalroVio.WebSDK.OEM.Interfaces;
using DalroVio.WebSDK.OEM.Models;
using DalroVio.WebSDK.OEM.Models.CompaniesAggregations;
using Xunit;
using FlexaEntity = DalroVio.Audio.Models.Flexa.Flexa;

namespace Armonia.Tests.FlexaViewModels
{
    // The Flexa screen's tabs on a four-channel Flexa. The entity reads its culture and curves through the
    // process-wide provider; the tabs read the OEM login and the preset library through Caliburn's IoC.
    [Collection("Caliburn IoC")]
    public class FlexaScreenTests : IDisposable
    {
        private sealed class Model : FlexaBasedModel
        {
            public Model() : base("T4-4") { }
            public override string Name => "T4";
            public override string ShortName => "T4";
            public override string Description => "T4";
            public override string Category => "Amplifiers";
        }

        // Answers the interface members the tabs call: the OEM login's workspace and the preset library's table.
        public class Host : DispatchProxy
        {
            public BusinessCompanyUserRole Workspace;
            protected override object Invoke(MethodInfo m, object[] a) => m.Name == "get_CurrentWorkspace" ? Workspace : m.Name == "get_StatusLibrary" ? new DataTable() : null;
        }

        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);
        private readonly Func<Type, string, object> m_previousGet = Caliburn.Micro.IoC.GetInstance;
        private readonly IOemLoginManager m_oem = DispatchProxy.Create<IOemLoginManager, Host>();
        private readonly FlexaEntity m_flexa;

        public FlexaScreenTests()
        {
            new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });
            var library = DispatchProxy.Create<IProvideActiveSpeakerPresetLibrary, Host>();
            Caliburn.Micro.IoC.GetInstance = (t, k) => t == typeof(IOemLoginManager) ? m_oem : t == typeof(IProvideActiveSpeakerPresetLibrary) ? library : null;
            m_flexa = (FlexaEntity)new Model().CreateEntity(Guid.NewGuid());
        }

        // The view models' finalizer reaches WPF's Application, which this test host cannot load.
        private static void KeepFromFinalizer(params object[] viewModels)
        {
            foreach (var viewModel in viewModels)
                GC.SuppressFinalize(viewModel);
        }

        public void Dispose()
        {
            ProviderField.SetValue(null, m_previousProvider);
            Caliburn.Micro.IoC.GetInstance = m_previousGet;
        }

        // The system-info page's K-style latency option follows the device's latency compensation type,
        // both when the page opens and when the type changes elsewhere (the handler reacts to the component's EditableState).
        [Fact]
        public void LatencyKStyleFollowsTheDevicesLatencyType()
        {
            m_flexa.General.LatencyCompensationType.EditableState = LatencyCompensationEnum.KStyle;
            var vm = new SystemInfoGeneralViewModel { Model = m_flexa };
            KeepFromFinalizer(vm);
            Assert.True(vm.LatencyKStyle);

            m_flexa.General.LatencyCompensationType.EditableState = LatencyCompensationEnum.Default;
            Assert.False(vm.LatencyKStyle);
        }

        // The internal-routing screen (here the active-speaker one) edits a copy of the device's routing,
        // one speaker per way, and offers saving an official preset only to a workspace whose OEM company makes this
        // model and holds a manufacturer edit option.
        [Fact]
        public void RoutingScreenCopiesTheRoutingAndOffersOfficialSaveToTheMakersCompany()
        {
            var company = new OemCompany { ManufacturerCode = m_flexa.Model.ManufacturerId, UserOptions = (long)UserOptions.EditManufacturerDspEntities };
            ((Host)(object)m_oem).Workspace = new BusinessCompanyUserRole { OemCompany = company };

            var vm = new InternalRoutingActiveSpeakerViewModel { Model = m_flexa };
            KeepFromFinalizer(vm);

            Assert.Equal(4, vm.TempConfiguration.Speakers.Count);
            Assert.Equal(new[] { 0, 1, 2, 3 }, vm.TempConfiguration.Ways.Select(w => w.Index));
            Assert.True(vm.CanSaveOfficial);

            company.UserOptions = 0;
            vm.UpdateCurrentConfiguration();
            Assert.False(vm.CanSaveOfficial);
        }

        // A way's screen shows the way's output equalizer (the block the device paths name "eq") with
        // the way's mute on it.
        [Fact]
        public void WayScreenShowsTheWaysOutputEqualizer()
        {
            var vm = new WayViewModel { Model = m_flexa.Ways[1] };
            KeepFromFinalizer(vm, vm.Equalizer, vm.Equalizer.Mute);

            Assert.Same(m_flexa.Ways[1].Blocks.OfType<OutputEQ>().Single(), vm.Equalizer.Model);
            Assert.Same(m_flexa.Ways[1].Mute.Mute, vm.Equalizer.Mute.Model);
        }

        // A backup-strategy source placed at another priority takes that slot and shifts the sources in
        // between by one, keeping their order.
        [Fact]
        public void BackupSourcePlacedAtAPriorityShiftsTheOthers()
        {
            var selector = m_flexa.InputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>().First().SourceSelector;
            var order = selector.Sources.Take(4).Select(x => x.GlobalIndex).ToList();
            for (var i = 0; i < 4; i++)
                selector.Priorities[i].SourceIndex.EditableState = order[i];
            var vm = new BackupStrategyPriorityViewModel { Model = selector.Sources.First(s => s.GlobalIndex == order[3]) };
            KeepFromFinalizer(vm);
            Assert.Equal(3, vm.PriorityIndex);

            vm.PlacePriority(1);

            Assert.Equal(new[] { order[0], order[3], order[1], order[2] }, selector.Priorities.Take(4).Select(p => p.SourceIndex.EditableState));
        }

        // Grey-box preset inputs: resetting the inputs for an amplifier model applies that model's
        // preset power every time, also when its preset is already the selected one (T-Series: 1200 W, not the 1600 W
        // of the reset).
        [Fact]
        public void GreyBoxResetForTheSameModelAppliesItsPresetPowerAgain()
        {
            var inputs = new GreyBoxPresetInputs();

            inputs.ResetPresetByModel("D302");
            Assert.Equal(1200, inputs.AmpPower);

            inputs.ResetPresetByModel("D302");
            Assert.Equal("T-Series", inputs.SelectedAmplifierPreset.Name);
            Assert.Equal(1200, inputs.AmpPower);
        }
    }
}
