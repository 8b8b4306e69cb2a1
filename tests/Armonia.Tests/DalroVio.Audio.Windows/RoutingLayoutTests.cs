using WayState = DalroVio.Audio.Windows.Enums.WayState;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.RoutingLayout;
using Xunit;

namespace Armonia.Tests.AudioWindows
{
    // Routing layouts (active speaker presets). SpeakerConfiguration builds a SpeakerImageInfo, whose
    // System.Windows.Controls.Orientation field loads PresentationFramework: no test creates a speaker.
    public class RoutingLayoutTests
    {
        private static WayConfiguration Way()
        {
            var way = new WayConfiguration(0) { Name = "LF", CustomIndex = 2, IsBridged = true, State = WayState.Off };
            way.RatedPower.Power = 400;
            way.RatedPower.Impedance = 8;
            var taps = way.RatedPower.AddTaps();
            taps.Voltage = RatedPowerTapsVoltage.V70;
            taps.Taps = new List<double> { 7.5, 15, 30 };
            return way;
        }

        [Fact]
        public void WayStatusRoundTripKeepsSettingsAndRatedPowerTaps()
        {
            var restored = new WayConfiguration(1);
            restored.RatedPower.AddTaps();
            restored.SetStatus(Way().GetStatus());

            Assert.Equal(("LF", 2, true, false, WayState.Off), (restored.Name, restored.CustomIndex, restored.IsBridged, restored.IsBridgeSlave, restored.State));
            Assert.Equal((400.0, 8.0), (restored.RatedPower.Power, restored.RatedPower.Impedance));
            var taps = Assert.Single(restored.RatedPower.Tapses);
            Assert.Equal(RatedPowerTapsVoltage.V70, taps.Voltage);
            Assert.Equal(new[] { 7.5, 15, 30 }, taps.Taps);
            Assert.Same(restored.RatedPower, taps.Parent);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CopyingWaySettingsKeepsOrCopiesBridgeFlags(bool ignoreBridgeStatus)
        {
            var source = Way();
            var target = new WayConfiguration(3);
            target.GetSettingsFrom(source, ignoreBridgeStatus);

            Assert.Equal(!ignoreBridgeStatus, target.IsBridged);
            Assert.Equal(("LF", 2, WayState.Off, 3), (target.Name, target.CustomIndex, target.State, target.Index));
            var taps = Assert.Single(target.RatedPower.Tapses);
            Assert.NotSame(source.RatedPower.Tapses[0], taps);
            Assert.Equal(source.RatedPower.Tapses[0].Taps, taps.Taps);
        }

        [Fact]
        public void CloneKeepsPresetSettings()
        {
            var layout = new RoutingConfiguration { Configuration = "2x2", PresetName = "Hall", Application = "Live", Revision = "3", ApplicationNotes = "n" };
            var clone = layout.Clone();

            Assert.Equal(("2x2", "Hall", "Live", "3", "n"), (clone.Configuration, clone.PresetName, clone.Application, clone.Revision, clone.ApplicationNotes));
            Assert.Empty(clone.Speakers);
        }
    }
}
