using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioCommonWindows;
using Armonia.Tests.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Torvaza.ViewModels;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Utilities;
using Xunit;
using FlexaEntity = DalroVio.Audio.Models.Flexa.Flexa;

namespace Armonia.Tests.ModelsFlexa
{
    // The internal routing of a Flexa read as a routing layout, edited and applied back (the engine of the
    // internal-routing screens and of the active-speaker preset load).
    [Collection("Caliburn IoC")]
    public class FlexaRoutingTests : IDisposable
    {
        private class Model : FlexaBasedModel
        {
            public Model() : base("T4-4") { }
            public override string Name => "T4";
            public override string ShortName => "T4";
            public override string Description => "T4";
            public override string Category => "Amplifiers";
        }

        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public FlexaRoutingTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(AoipPatchableTests.CultureHost), typeof(EqualizerFilterTests.Curves)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        private static FlexaEntity NewFlexa() => (FlexaEntity)new Model().CreateEntity(Guid.NewGuid());

        // Internal routing: joining ways 1 and 2 of a four-way Flexa gives them one speaker on the
        // device; splitting them gives each its own speaker again.
        [Fact]
        public void JoinAndSplitWaysApplyToTheDevice()
        {
            var flexa = NewFlexa();
            var layout = SpeakersConfigurationHelper.GetRoutingConfiguration(flexa, false, false, false, false);
            SpeakersConfigurationHelper.JoinConfiguration(layout, flexa, 1, 2);
            Assert.True(SpeakersConfigurationHelper.ActualizeRoutingConfig(flexa, layout));

            Assert.Equal("0 1 1 2", flexa.InternalRouting.Configuration.EditableState);
            Assert.Equal(new[] { 1, 2 }, flexa.Speakers[1].Ways.Select(w => w.GlobalIndex));
            Assert.Same(flexa.Speakers[2], flexa.Ways[3].Speaker);

            layout = SpeakersConfigurationHelper.GetRoutingConfiguration(flexa, false, false, false, false);
            SpeakersConfigurationHelper.SplitConfiguration(layout, flexa, 1, 2);
            Assert.True(SpeakersConfigurationHelper.ActualizeRoutingConfig(flexa, layout));
            Assert.Equal("0 1 2 3", flexa.InternalRouting.Configuration.EditableState);
        }

        // A layout that leaves a way of the device unrouted is refused and changes nothing; a speaker preset with
        // more ways than remain from the target way does not merge; a bridge starts on an even channel only.
        [Fact]
        public void LayoutsThatDoNotFitTheDeviceAreRefused()
        {
            var flexa = NewFlexa();
            var routing = flexa.InternalRouting.Configuration.EditableState;
            var layout = SpeakersConfigurationHelper.GetRoutingConfiguration(flexa, false, false, false, false);
            layout.RemoveSpeaker(layout.Speakers[3]);
            Assert.False(SpeakersConfigurationHelper.ActualizeRoutingConfig(flexa, layout));
            Assert.Equal(routing, flexa.InternalRouting.Configuration.EditableState);

            layout = SpeakersConfigurationHelper.GetRoutingConfiguration(flexa, false, false, false, false);
            var preset = new SpeakerConfiguration(0);
            preset.ResetInfosToDefault();
            preset.AddWays(new[] { new WayConfiguration(0), new WayConfiguration(1) });
            Assert.False(SpeakersConfigurationHelper.MergeConfiguration(layout, flexa, preset, 3));
            Assert.True(SpeakersConfigurationHelper.MergeConfiguration(layout, flexa, preset, 2));
            Assert.Equal("0 1 2 2", SpeakersConfigurationHelper.GetRoutingString(layout, 4));

            Assert.False(SpeakersConfigurationHelper.BridgeConfiguration(layout, flexa, 1, 2));
            Assert.True(SpeakersConfigurationHelper.BridgeConfiguration(layout, flexa, 0, 1));
            Assert.Equal("0 0 1 1", SpeakersConfigurationHelper.GetRoutingString(layout, 4));
        }

        // Internal routing: a configuration written one digit per way, or one naming fewer ways
        // than the next, is still the previous configuration the next one moves the ways from; each way ends on
        // one speaker only.
        [Fact]
        public void WaysMoveFromAnUnspacedOrShorterPreviousConfiguration()
        {
            var flexa = NewFlexa();
            var configuration = flexa.InternalRouting.Configuration;

            configuration.EditableState = "0011";
            Assert.Equal(new[] { 2, 3 }, flexa.Speakers[1].Ways.Select(w => w.GlobalIndex));
            configuration.EditableState = "0 1 2 3";
            Assert.All(flexa.Ways, w => Assert.Equal(new[] { w }, w.Speaker.Ways));

            configuration.EditableState = "0 1";
            configuration.EditableState = "0 0 1 1";
            Assert.Equal(new[] { 0, 1 }, flexa.Speakers[0].Ways.Select(w => w.GlobalIndex));
            Assert.Equal(new[] { 2, 3 }, flexa.Speakers[1].Ways.Select(w => w.GlobalIndex));
            Assert.Empty(flexa.Speakers[2].Ways);
            Assert.Empty(flexa.Speakers[3].Ways);
        }

        // Internal-routing view: a speaker-library row dropped on way 2 is read for the device and
        // its two ways (from way 2 on) become one speaker on the device, with the preset's names.
        [Fact]
        public void LibraryPresetDroppedOnAWayIsAppliedToTheDevice()
        {
            var flexa = NewFlexa();
            var preset = new SpeakerConfiguration(0);
            preset.ResetInfosToDefault();
            preset.BrandName = "Acme";
            preset.AddWays(new[] { new WayConfiguration(0), new WayConfiguration(1) });
            preset.SpeakerPreset = flexa.SpeakerToV2Dictionary(0);

            var library = new System.Data.DataTable();
            library.Columns.Add("Data", typeof(object));
            library.Rows.Add(preset);

            var vm = new InternalRoutingViewModel(flexa, library) { SelectedRow = library.DefaultView[0] };
            vm.LoadActualConfigToTemp();
            vm.ConvertSelectedRowDictionaryToEntity();
            vm.SnapToWay = 2;

            Assert.True(vm.ImportSpeakerStatusFromSnap());
            Assert.Equal("0 1 2 2", flexa.InternalRouting.Configuration.EditableState);
            Assert.Equal("Acme", flexa.Speakers[2].BrandName.EditableState);
            Assert.Equal(-1, vm.SnapToWay);
            Assert.Equal(new[] { 0, 1, 2, 3 }, vm.Ways.Select(w => w.Index));
        }

        // A grey box applied to a way sets the pre-output equalizer's fourth filter, its low-pass,
        // to the low-pass type.
        [Fact]
        public void GreyBoxApplySetsThePreoutLowPassFilter()
        {
            var flexa = NewFlexa();
            var way = flexa.Ways[0];
            var preOutEq = ((PreOutputProcessingLine)flexa.PreOutputProcessing.ProcessingLines[way.Speaker.Index]).Blocks.OfType<PreoutEQ>().First();
            // The device's status fills the equalizers' slots as their paths are read: 0 to 10 on
            // the pre-output equalizer, 0 to 18 on the way's output equalizer.
            for (int i = 0; i <= 18; i++)
            {
                if (i <= 10)
                {
                    ((DalroVio.Audio.Common.Equalizers.Layer)preOutEq.Layers[0]).GetDefaultSubItem("Filters." + i);
                }
                ((DalroVio.Audio.Common.Equalizers.Layer)way.Blocks.OfType<OutputEQ>().First().Layers[0]).GetDefaultSubItem("Filters." + i);
            }
            var manager = new GrayBoxXSeriesManager(new GreyBox(), 0, 5, 0, 0, 0, 0);
            manager.AddWayLeg(way, new Leg());
            manager.Apply();

            Assert.Equal(ParametricFilterType.LowPass, ((ParametricFilter)preOutEq.Layers[0].Filters[3]).Type.EditableState);
        }
    }
}
