using DalroVio.Audio.Controls;
using DalroVio.Graphics.Windows;
using Xunit;
using Rect = DalroVio.Graphics.Rect;

namespace Armonia.Tests.AudioControls
{
	public class RangeSettingsViewModelTests
	{
		private static ZoomEntry Magnitude() => new ZoomEntry("[-24, 24]", new Rect(10d, -24d, 24990d, 48d), 8, 6);
		private static ZoomEntry Phase() => new ZoomEntry("[-180, 180]", new Rect(10d, -180d, 24990d, 360d), 8, 9);

		[Fact]
		public void EditsReachBothPlotsLiveAndCancelPutsTheFirstRangesBack()
		{
			ZoomEntry magnitude = Magnitude(), phase = Phase();
			var vm = new RangeSettingsViewModel(magnitude, phase);

			vm.MagnitudeMin = -12;
			vm.FrequencyMin = 100;
			Assert.Equal(new Rect(100d, -12d, 24900d, 36d), magnitude.Bounds);
			Assert.Equal(new Rect(100d, -180d, 24900d, 360d), phase.Bounds);

			vm.Cancel();
			Assert.Equal(new Rect(10d, -24d, 24990d, 48d), magnitude.Bounds);
			Assert.Equal(new Rect(10d, -180d, 24990d, 360d), phase.Bounds);
		}

		[Fact]
		public void BoundsAreClampedAgainstTheOtherEnd()
		{
			var vm = new RangeSettingsViewModel(Magnitude(), Phase());

			vm.MagnitudeMin = 30;
			vm.PhaseMax = -200;
			vm.FrequencyMin = 25000;

			Assert.Equal(24, vm.MagnitudeMin);
			Assert.Equal(-180, vm.PhaseMax);
			Assert.Equal(24990, vm.FrequencyMin);
		}

		[Theory]
		[InlineData(-30, -10, 20)]
		[InlineData(5, 15, 10)]
		[InlineData(-6, 6, 12)]
		[InlineData(3, 3, 1)]
		public void PlotHeightIsTheSpanOfTheRangeAndNeverZero(double min, double max, double height)
		{
			ZoomEntry magnitude = Magnitude();
			var vm = new RangeSettingsViewModel(magnitude, Phase());

			vm.MagnitudeMax = max;
			vm.MagnitudeMin = min;
			vm.MagnitudeMax = max;

			Assert.Equal(min, magnitude.Bounds.Top);
			Assert.Equal(height, magnitude.Bounds.Height);
		}
	}
}
