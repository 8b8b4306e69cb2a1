using System.ComponentModel.Composition.Hosting;
using DalroVio;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Utilities;
using Xunit;

namespace Armonia.Tests.AudioModels
{
    [Collection("Caliburn IoC")]
    public class KModelsTests
    {
        public KModelsTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerSyncTests.Curves)) });

        // The K-series plug-in lists these seven models (its resource dictionary keeps it out of a WPF-free host).
        public static TheoryData<BaseKModel, string> Models => new()
        {
            { new K2Model(), "2" }, { new K3Model(), "3" }, { new K4Model(), "4" }, { new K6Model(), "6" },
            { new K8Model(), "8" }, { new K10Model(), "10" }, { new K20Model(), "20" },
        };

        [Theory]
        [MemberData(nameof(Models))]
        public void EachKModel_CreatesKAmplifiers_AndGivesItsOwnRangesOverTheSeriesOnes(BaseKModel model, string version)
        {
            Assert.Equal(typeof(KAmplifier), model.GetCreateEntityType());
            var amplifier = Assert.IsType<KAmplifier>(model.CreateEntity()); // details no register gives take their plain form
            Assert.Equal(2, amplifier.Modules[0].Channels.Count());
            Assert.Contains(version, model.Name);
            Assert.Equal(2, ((DalroVio.Entities.Interfaces.IProvideNumberOfOutputChannels)model).NumberOfOutputChannels);

            var maxVoltage = model.GetStateDetails<NumericalChangeableStateDetails>(MaxOutputVoltageStateDescriptor.Instance);
            var level = model.GetStateDetails<DiscreteStateDetails>(OutputVoltageLevelStateDescriptor.Instance);
            Assert.NotNull(maxVoltage);
            Assert.NotNull(level);
            if (model is K2Model)
                Assert.Equal((140.0, 122), (maxVoltage.Maximum, level.Maximum));
        }

        [Theory]
        [InlineData("KCTRL: 5.3.8-3041/DSP: 1.0/KFRNT: 5.0.0/KAESOP: 5.0.5/KBOOT: 1.2", "5.3.8.3041")] // the controller's version, build after '-'
        [InlineData("DSP: 4.1/KFRNT: 5.0.0/KAESOP: 5.0.5/KBOOT: 1.2/X: 9.9", "1.2")]                    // no controller: the lowest
        [InlineData("5.3.8", "5.3.8")]                                                                  // a plain version
        [InlineData("garbage", "0.0")]
        public void FirmwareVersion_IsReadFromTheComponentList(string reported, string expected)
        {
            var version = new K2Model().ParseFirmwareVersion(reported);

            Assert.Equal(expected, version.ToString());
        }

        // The K models suggest controller firmware 5.3.8-3041: older when its build is lower, the revision not counted.
        [Theory]
        [InlineData("5.3.7-9999", FirmwareReference.CompareResult.Older)]
        [InlineData("5.3.8-1", FirmwareReference.CompareResult.Newer)]
        [InlineData("6.0.0", FirmwareReference.CompareResult.Newer)]
        public void SuggestedFirmware_ComparesTheControllerVersionUpToItsBuild(string controller, FirmwareReference.CompareResult expected)
        {
            var reported = $"KCTRL: {controller}/DSP: 1.0/KFRNT: 5.0.0/KAESOP: 5.0.5/KBOOT: 1.2";

            Assert.Equal(expected, new K4Model().SuggestedFwVersion.CompareVersion(reported));
        }

        private static readonly DiscreteStateDetails LevelRange = new(0, 0, 122);

        [Theory]
        [InlineData(true, true, 122, false, MeasureState.Muted, true)]      // mute wins over everything
        [InlineData(false, true, 122, false, MeasureState.OverLevel, true)] // at the level maximum
        [InlineData(false, true, 10, true, MeasureState.Limiter, true)]     // limiter flag and reduction >= 0.1
        [InlineData(false, true, 10, false, MeasureState.Signal, true)]
        [InlineData(false, false, 10, false, MeasureState.NoSignal, false)]
        public void MeasureLed_FollowsMuteOverLevelLimiterSignalPriority(bool muted, bool signal, int level, bool limiting, MeasureState state, bool lit)
        {
            object[] values = limiting
                ? new object[] { muted, signal, level, LevelRange, 3.0, true }
                : new object[] { muted, signal, level, LevelRange };

            Pair<MeasureState, bool> led = KAmplifier.MeasureLedBehavior(values);

            Assert.Equal((state, lit), (led.First, led.Second));
        }
    }
}
