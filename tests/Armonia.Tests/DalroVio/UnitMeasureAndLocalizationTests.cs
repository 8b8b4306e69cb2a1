using DalroVio.Globalization;
using DalroVio.Globalization.Enums;
using DalroVio.ScaleProviders;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class UnitMeasureAndLocalizationTests
    {
        [Fact]
        public void UnitMeasures_ConvertWithinTheirGroup_AndRefuseAcrossGroups()
        {
            Assert.Equal(0d, UnitMeasure.Convert(32, UnitMeasure.Fahrenheit, UnitMeasure.Celsius), 9);
            Assert.Equal(12d, UnitMeasure.Foot.ConvertTo(1, UnitMeasure.Inch), 9);
            Assert.Equal(2500d, DecimalUnitMeasure.Convert(2.5, DecimalUnitMeasurePrefix.Kilo, DecimalUnitMeasurePrefix.None), 9);
            Assert.Throws<InvalidOperationException>(() => UnitMeasure.Meter.ConvertTo(1, UnitMeasure.Second));
            Assert.True(UnitMeasure.TryGetUnitMeasure("FOOT", out var foot) && foot == UnitMeasure.Foot);
        }

        [Theory]
        [InlineData(FallbackValueStrategy.UseResourceKey | FallbackValueStrategy.UseCustomValue, "#TITLE")]
        [InlineData(FallbackValueStrategy.UseCustomValue, "custom")]
        [InlineData(FallbackValueStrategy.RawValue, null)]
        public void MissingText_FallsBackAsTheStrategySays(FallbackValueStrategy strategy, string expected)
        {
            Assert.Equal(expected, LocalizationManager.GetFallbackValue(strategy, "TITLE", "custom"));
        }

        [Fact]
        public void MissingNumber_CannotUseTheKey_SoTakesTheCustomValue()
        {
            Assert.Equal(7.5, LocalizationManager.GetFallbackValue(FallbackValueStrategy.UseResourceKey | FallbackValueStrategy.UseCustomValue, "GAIN", 7.5));
        }

        [Fact]
        public void Log10Scale_CountsAndGeneratesDecades()
        {
            var scale = new Log10ScaleProvider();
            var count = scale.GetCountFromPass(20, 20000, 10);

            Assert.Equal(4, count);
            Assert.Equal(20000d, scale.GenerateValue(20, count - 1, scale.GetPassFromCount(20, 20000, count)), 6);
            Assert.Equal(0, scale.GetCountFromPass(0, 20000, 10));
        }
    }
}
