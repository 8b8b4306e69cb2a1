using System.Globalization;
using DalroVio.Controls.FormatProviders;
using Xunit;

namespace Armonia.Tests.Controls;

public class FormatProviderTests
{
    // Delays below 100 ms stay in milliseconds, from 100 up they are shown in seconds, and a unit the
    // format already names is swapped instead of added twice.
    [Theory]
    [InlineData(50.0, "0", "50ms")]
    [InlineData(99.9, "0.0", "99.9ms")]
    [InlineData(100.0, "0.0", "0.1s")]
    [InlineData(1500.0, "0.0ms", "1.5s")]
    [InlineData(20.0, "0ms", "20ms")]
    public void DelayFormatProvider_PicksTheUnitByMagnitude(double delay, string format, string expected)
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            Assert.Equal(expected, string.Format(DelayFormatProvider.Instance, "{0:" + format + "}", delay));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void DoubleValuesFormatProvider_FormatsThroughTheCustomFormatter()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            Assert.Equal("-3.25 dB", string.Format(DoubleValuesFormatProvider.Istance, "{0:0.00} dB", -3.25));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
