using System;
using System.Globalization;
using DalroVio.Audio.Models.FormatProviders;
using DalroVio.Audio.Models.KDSPSeries;
using Xunit;

namespace Armonia.Tests.AudioModels
{
    public class FormatProvidersTests
    {
        private static string Show(IFormatProvider provider, string format, double value)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            return string.Format(provider, "{0:" + format + "}", value);
        }

        [Theory]
        [InlineData(2.5e6, "2.5 M")]
        [InlineData(1000, "1 k")]
        [InlineData(0.1, "100 m")]
        [InlineData(5e-5, "50 u")]
        [InlineData(5e-8, "50 n")]
        [InlineData(0, "0.0 ")]
        [InlineData(-12.5, "-12.5 ")]
        public void UnitValuesTakeTheSiPrefix(double value, string expected)
        {
            Assert.Equal(expected, Show(new UnitMeasuredValuesFormatProvider(), "0.0", value));
        }

        [Theory]
        [InlineData(12.5, "> 10.0")]
        [InlineData(10, "10.0")]
        [InlineData(3.5, "3.5")]
        public void GainReductionIsCappedAtTen(double value, string expected)
        {
            Assert.Equal(expected, Show(new GainReductionFormatProvider(), "0.0", value));
        }

        [Theory]
        [InlineData(2500, "2.5kHz")]
        [InlineData(999, "999Hz")]
        public void FrequenciesSwitchToKiloHertzFromOneThousand(double value, string expected)
        {
            Assert.Equal(expected, Show(new FrequencyValuesFormatProvider(), "", value));
        }
    }
}
