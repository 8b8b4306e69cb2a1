using System.Globalization;
using DalroVio.Controls;
using Xunit;

namespace Armonia.Tests.Controls;

public class NumberAndPathTests
{
    // The converted small and large changes of a range control follow the converted range.
    [Theory]
    [InlineData(10.0, 0.0, 100.0, 0.0, 1.0, 0.1)]
    [InlineData(1.0, -10.0, 10.0, 0.0, 100.0, 5.0)]
    [InlineData(5.0, 3.0, 3.0, 0.0, 1.0, 0.0)]
    public void RescaleStep_CarriesTheStepOverToTheConvertedRange(double step, double min, double max, double cMin, double cMax, double expected)
    {
        Assert.Equal(expected, NumberHelper.RescaleStep(step, min, max, cMin, cMax), 10);
    }

    [Theory]
    [InlineData("1,234.5", "en-US", true)]
    [InlineData("1.234,5", "de-DE", true)]
    [InlineData("12a", "en-US", false)]
    [InlineData(" ", "en-US", false)]
    public void IsNumeric_ReadsTheCulturesNumbers(string text, string culture, bool expected)
    {
        Assert.Equal(expected, NumberHelper.IsNumeric(text, new CultureInfo(culture)));
    }

    private sealed record Address(string City, int Zip);

    private sealed record Owner(string Name, Address Address);

    // The collection view filter reads the filtered text along a property path of each item.
    [Fact]
    public void GetPropertyValueFromPath_WalksNestedProperties()
    {
        var owner = new Owner("Ada", new Address("Turin", 10121));

        Assert.Equal("Turin", owner.GetPropertyValueFromPath<string>("Address.City"));
        Assert.Equal("10121", owner.GetPropertyValueFromPath<string>("Address.Zip"));
        Assert.Null(new Owner("Bob", null).GetPropertyValueFromPath<string>("Address.City"));
        Assert.Throws<ArgumentException>(() => owner.GetPropertyValueFromPath<string>("Address.Street"));
    }
}
