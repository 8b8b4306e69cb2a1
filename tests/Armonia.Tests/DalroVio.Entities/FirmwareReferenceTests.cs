using DalroVio.Entities.Firmware;
using Xunit;
using Mode = DalroVio.Entities.Firmware.FirmwareReference.CompareMode;
using Result = DalroVio.Entities.Firmware.FirmwareReference.CompareResult;

namespace Armonia.Tests.Entities;

public class FirmwareReferenceTests
{
    // A model reading "B<build>" strings as version 1.0.<build>.
    private class BuildTagModel : TestModel, IProvideFwVersionParse
    {
        public FirmwareVersion ParseFirmwareVersion(string s) => new FirmwareVersion(1, 0, int.Parse(s.Substring(1)));
    }

    [Theory]
    [InlineData(Mode.Equal, "1.6.20.0", Result.Equal)]
    [InlineData(Mode.Equal, "1.6.20.1", Result.Newer)]
    [InlineData(Mode.Equal, "1.6.19", Result.Older)]
    [InlineData(Mode.Minor, "1.6.3.9", Result.Equal)]
    [InlineData(Mode.Minor, "1.7.0", Result.Newer)]
    [InlineData(Mode.PerBuild, "1.6.20.7", Result.Equal)]
    [InlineData(Mode.PerBuild, "1.6.21", Result.Newer)]
    [InlineData(Mode.Greater | Mode.Equal, "2.0", Result.Equal)]
    [InlineData(Mode.Greater, "1.5.99", Result.Older)]
    [InlineData(Mode.AllowMajorGreater, "2.0.0.0", Result.Equal)]
    [InlineData(Mode.AllowMajorGreater, "1.7.0.0", Result.Newer)]
    [InlineData(Mode.Equal, "garbage", Result.Older)]
    public void CompareVersion_FollowsMode(Mode mode, string device, Result expected)
    {
        Assert.Equal(expected, new FirmwareReference("1.6.20.0", new TestModel(), mode).CompareVersion(device));
    }

    [Fact]
    public void DeviceVersion_IsReadByModelParser_AndDashedReferenceParses()
    {
        var reference = new FirmwareReference("1.0.7-3041", new BuildTagModel(), Mode.PerBuild);
        Assert.Equal("1.0.7.3041", reference.ReferenceFirmwareVersion.ToString());
        Assert.Equal(Result.Equal, reference.CompareVersion("B7"));
        Assert.Equal(Result.Older, reference.CompareVersion("B6"));
    }

    [Fact]
    public void CustomCompare_DecidesAlone()
    {
        var model = new BuildTagModel();
        var reference = new FirmwareReference("5.3.8", model, Mode.Equal,
            (s, refVersion, parser) => parser.ParseFirmwareVersion(s).Version.Build >= refVersion.Version.Build ? Result.Newer : Result.Older);
        Assert.Equal(Result.Newer, reference.CompareVersion("B9"));
        Assert.Equal(Result.Older, reference.CompareVersion("B2"));
    }
}
