using System;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Common.Flexa.Operations;
using Xunit;

namespace Armonia.Tests.Flexa
{
    public class FlexaVocabularyTests
    {
        [Fact]
        public void KeyMap_RoundTripsMacAddress()
        {
            Assert.Equal("/Device/Config/Hardware/Model/Mac", ProtocolHelperV1.ToX8("flexa.macaddress", out bool single));
            Assert.True(single);
            Assert.Equal("flexa.macaddress", ProtocolHelperV1.ToArmonia("/Device/Config/Hardware/Model/Mac"));
        }

        [Theory]
        [InlineData(DanteConfig._4Tx4Rx, "4x4")]
        [InlineData(DanteConfig._1Tx1Rx, "1x1")]
        public void LoadDanteFirmware_NamesConfiguration(DanteConfig config, string name)
        {
            Assert.Equal(name, new LoadDanteFirmwareCommand(config).ConfigurationName);
        }

        [Fact]
        public void LoadDanteFirmware_RejectsConfigWithoutChannels()
        {
            Assert.Throws<ArgumentException>(() => new LoadDanteFirmwareCommand(DanteConfig.Disabled));
        }

        [Theory]
        [InlineData(AutoSetupState.Undefined, true)]
        [InlineData(AutoSetupState.Idle, false)]
        [InlineData(AutoSetupState.ResultSC, false)]
        public void AutoSetupResult_IsRunningOnlyBeforeResult(AutoSetupState state, bool running)
        {
            var op = new GetAutoSetupResultOperation(1) { StateResult = state };
            Assert.Equal(running, op.IsRunning);
        }
    }
}
