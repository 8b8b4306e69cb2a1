using System.IO;
using System.Xml;
using DalroVio.Audio.Extensions.HealthPlus.Models.Config;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.HealthPlus
{
    // Diagnosis thresholds saved into the plug-in configuration and read back.
    public class DiagnosisConfigurationTests
    {
        [Fact]
        public void EditedThresholdsSurviveSavingThePluginConfiguration()
        {
            var edited = DiagnosisConfiguration.Default with
            {
                Impedance = new ImpedanceMeasureConfig(new RangedFactor(0.4, 2.5), new RangedFactor(0.9, 1.1)),
                SpeakerMate = SpeakerMateMeasureConfig.Default with { SPLCheckMicOverVoltage = true, SPLTone2 = new SPLToneConfig(800, -3, 2, 6) }
            };
            var config = new PluginConfiguration();
            edited.WriteToPluginConfig(config);
            Assert.Contains("DiagnosisConfiguration.SpeakerMate.SPLTone2.Frequency", config.Fields.Keys);

            var xml = new StringWriter();
            using (var w = XmlWriter.Create(xml)) config.WriteXml(w);
            var loaded = new PluginConfiguration();
            using (var r = XmlReader.Create(new StringReader(xml.ToString()))) loaded.ReadXml(r);

            Assert.Equal(edited, DiagnosisConfiguration.FromPluginConfig(loaded));
        }

        [Fact]
        public void EmptyConfigurationGivesDefaultsAndKeepsOtherPluginFields()
        {
            var config = new PluginConfiguration();
            config.Fields["Other.Setting"] = 5;
            Assert.Equal(DiagnosisConfiguration.Default, DiagnosisConfiguration.FromPluginConfig(config));

            DiagnosisConfiguration.Default.WriteToPluginConfig(config);
            Assert.Equal(5, config.Fields["Other.Setting"]);
        }
    }
}
