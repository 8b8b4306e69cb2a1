using Armonia.Common.Events.Localization;
using Armonia.Common.Features.Localization;
using DalroVio.Audio.Entities.Features;
using DalroVio.Globalization;
using Xunit;

namespace Armonia.Tests.ArmoniaCommon;

public class LocalizationKeyTests
{
    private sealed class GainFactory : FeatureFactory
    {
        public GainFactory() : base(Guid.NewGuid()) { }
        public override Guid PluginGuid => Guid.Empty;
        public override string Name => "Gain";
        public override string Description => "Gain";
        public override bool CanExtend(IFeatureable item) => false;
        protected override Feature GenerateFeature(IFeatureable item) => new Gain(this);
    }

    private sealed class Gain : Feature
    {
        public Gain(FeatureFactory factory) : base(factory) { }
    }

    // A feature's tab header/tooltip: table from the factory type, key TYPE_Suffix; no suffix means Name.
    [Theory]
    [InlineData("Name", "GAIN_Name")]
    [InlineData("Description", "GAIN_Description")]
    [InlineData(null, "GAIN_Name")]
    [InlineData("", "GAIN_Name")]
    public void FeatureKeyIsUpperTypeNameAndSuffix(string suffix, string key)
    {
        var factory = new GainFactory();
        var feature = new Gain(factory);
        Assert.Equal("GainFactory_LocalizationTable", factory.ExtractTableName());
        Assert.Equal(key, Helper.ExtractKey(feature, suffix));
    }

    // Registered events keep their own key and table; others get the prefixed id and the common table.
    [Fact]
    public void EventRegisterKeepsFirstRegistrationAndFallsBackToPrefix()
    {
        var source = new LocalizationSource("Some.Assembly", "Some_LocalizationTable");
        LocalizationRegister.Events.Register("{T138-1}", "EVENT_ID_Test", source);
        LocalizationRegister.Events.Register("{T138-1}", "EVENT_ID_Other", new LocalizationSource("X", "Y"));

        Assert.Equal("EVENT_ID_Test", LocalizationRegister.Events.ExtractKey("{T138-1}"));
        Assert.Same(source, LocalizationRegister.Events.ExtractLocalizationSource("{T138-1}"));
        Assert.Equal("EVENT_GROUP_ID_T138-9", LocalizationRegister.EventGroups.ExtractKey("T138-9"));
        Assert.Equal("Armonia.Common", LocalizationRegister.Events.ExtractLocalizationSource("{T138-none}").AssemblyName);
        Assert.Equal("LocalizationTable", LocalizationRegister.Events.ExtractLocalizationSource("{T138-none}").TableName);
    }
}
