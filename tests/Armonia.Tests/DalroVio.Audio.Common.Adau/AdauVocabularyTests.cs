using DalroVio.Audio;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using Xunit;

namespace Armonia.Tests.Adau
{
    public class AdauVocabularyTests
    {
        // The architecture value indexes the (inputs, outputs) table: (1,2) and (2,4) give 6 outputs, 3 inputs.
        [Theory]
        [InlineData(true, 6)]
        [InlineData(false, 3)]
        public void ChannelsTotalNumberAddsConfigs(bool output, int expected)
        {
            var configs = new[] { AdauBasedConfig.ADAU_ARC_1_2, AdauBasedConfig.ADAU_ARC_2_4 };
            Assert.Equal(expected, AdauBasedArchitecture.ChannelsTotalNumber(configs, output));
        }

        // Gain commands for different channels of one module must not share a command id (they would replace each other).
        [Fact]
        public void GainCommandIdsDifferByChannel()
        {
            var a = new SetOutputGainDspParameters(1, ChannelIdentifier.ChannelA, -3, false, false, null);
            var b = new SetOutputGainDspParameters(1, ChannelIdentifier.ChannelB, -3, false, false, null);
            Assert.NotEqual(a.CommandId, b.CommandId);
        }
    }
}
