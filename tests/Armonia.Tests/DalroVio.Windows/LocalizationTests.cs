using System.Globalization;
using DalroVio.Globalization;
using DalroVio.Globalization.Enums;
using DalroVio.Globalization.Exceptions;
using LocalizationSourceTypeConverter = DalroVio.Windows.Globalization.LocalizationSourceTypeConverter;
using Xunit;
using LocalizationManager = DalroVio.Windows.Globalization.LocalizationManager;

namespace Armonia.Tests.WindowsInfrastructure;

public class LocalizationTests
{
    private static readonly LocalizationSource Missing = new("Armonia.Tests", "NoSuchTable");

    [Theory]
    [InlineData("Title@Main", "Main", "Title")]
    [InlineData(" Title @@ Main ", "Main", "Title")]
    public void KeyAtSource_Text_GivesTheSource(string text, string assembly, string table)
    {
        var source = (LocalizationSource)new LocalizationSourceTypeConverter().ConvertFrom(null, CultureInfo.InvariantCulture, text);

        Assert.Equal(assembly, source.AssemblyName);
        Assert.Equal(table, source.TableName);
    }

    [Theory]
    [InlineData("Title")]
    [InlineData("a@b@c")]
    [InlineData(" @Main")]
    public void Text_WithoutExactlyOneKeyAndSource_IsRefused(string text)
    {
        Assert.Throws<InvalidOperationException>(() => new LocalizationSourceTypeConverter().ConvertFrom(null, CultureInfo.InvariantCulture, text));
    }

    [Fact]
    public void MissingResource_FollowsThePolicy()
    {
        Assert.Equal("#TITLE", LocalizationManager.GetResource<string>(Missing, "TITLE", CultureInfo.InvariantCulture));
        Assert.Equal(3.5, LocalizationManager.GetResource(Missing, "GAIN", MissingLocalizationPolicy.Default, 3.5, CultureInfo.InvariantCulture));

        var throwing = new MissingLocalizationPolicy(MissingLocalizationBehaviour.ThrowException, FallbackValueStrategy.UseCustomValue);
        var ex = Assert.Throws<LocalizedResourceNotFoundException>(() => LocalizationManager.GetResource(Missing, "TITLE", throwing, "x", CultureInfo.InvariantCulture));
        Assert.Equal("TITLE", ex.Key);
    }
}
