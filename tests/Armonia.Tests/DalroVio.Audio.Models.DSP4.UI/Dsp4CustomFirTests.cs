using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Tests.AudioModels;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.Dsp4UI
{
    // The DSP4's equalizers take the host's custom-curve library from the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class Dsp4CustomFirTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);

        public Dsp4CustomFirTests()
            => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerSyncTests.Curves), typeof(AudioCommonWindows.AoipPatchableTests.CultureHost)) });

        public void Dispose() => ProviderField.SetValue(null, m_previousProvider);

        // DSP4 custom FIR panel: "apply" puts a library entry's rate and taps on the channel's output FIR
        // filter through CustomFirHelper.TryApplyTaps, which takes the DSP4 filter as the ICustomFirFilter it is. The
        // entry holds the filter's 512 taps, as the import pads them (the tap-file reading shows message boxes, which
        // this host cannot load).
        [Fact]
        public void AppliedLibraryEntry_SetsTheDsp4OutputFirFilter()
        {
            using var dsp4 = (DSP4)new DSP4Model().CreateEntity(null);
            var filter = dsp4.Modules[0].Channels[0].OutputEqualizer.Layer.CustomFIR;
            var taps = new[] { 0.5, 0.25, -0.125 }.Concat(new double[509]).ToArray();

            Assert.True(CustomFirHelper.TryApplyTaps(filter, new CustomFIRWrapper("Taps 0", SamplingRate.At48kHz, taps)));

            Assert.Equal(SamplingRate.At48kHz, filter.SampleRate.EditableState);
            Assert.Equal(taps, filter.Taps.EditableState);
        }
    }
}
