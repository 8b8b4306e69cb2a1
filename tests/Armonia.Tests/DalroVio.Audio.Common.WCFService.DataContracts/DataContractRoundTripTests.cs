using System.Runtime.Serialization;
using DalroVio.Audio.Common.WCFService.Common;
using DalroVio.Audio.Common.WCFService.DataContracts.ProcessingConfiguration;
using Xunit;

namespace Armonia.Tests.WcfContracts
{
    public class DataContractRoundTripTests
    {
        static T RoundTrip<T>(T value)
        {
            var s = new DataContractSerializer(typeof(T));
            using var ms = new MemoryStream();
            s.WriteObject(ms, value);
            ms.Position = 0;
            return (T)s.ReadObject(ms);
        }

        [Fact]
        public void ProcessingConfigurationSurvivesTheWire()
        {
            var device = new DeviceInfo { Label = "spk", Id = 9, Type = DeviceType.LineArray };
            var groups = new[] { new LogicalProcessingGroup { Label = "G", UniqueId = 1, DSPs = new[] { new DSP {
                UniqueId = 2,
                Inputs = new[] { new InputChannel {
                    InputCh = new Channel { Gain = -3, PolarityInverter = null, FIR = new FIR { Enabled = true, Taps = new[] { 0.5, 0.25 } } },
                    Info = new InputInfo { Label = "In1", InputSchemaId = 7, ConnectedTo = device },
                    OutputChannels = new[] { new OutputChannel { Channel = new Channel { Delay = 0.01 }, Info = new OutputInfo { OutputSchemaId = 4, ConnectedTo = device } } } } } } } } };

            var back = RoundTrip(groups)[0].DSPs[0].Inputs[0];
            Assert.Equal(-3, back.InputCh.Gain);
            Assert.Null(back.InputCh.PolarityInverter);
            Assert.Equal(new[] { 0.5, 0.25 }, back.InputCh.FIR.Taps);
            Assert.Equal(("In1", 7L, DeviceType.LineArray), (back.Info.Label, back.Info.InputSchemaId, back.Info.ConnectedTo.Type));
            Assert.Equal(0.01, back.OutputChannels[0].Channel.Delay);
            Assert.Equal(4, back.OutputChannels[0].Info.OutputSchemaId);
        }

        [Theory]
        [InlineData(ErrorLevel.NoError, ErrorCode.Success)]
        [InlineData(ErrorLevel.Error, ErrorCode.GeneralFailure)]
        [InlineData(ErrorLevel.Warning, ErrorCode.InvalidArgument)]
        public void ReturnMessageCarriesTheServerCodes(ErrorLevel level, ErrorCode code)
        {
            var back = RoundTrip(new[] { new ReturnMessage { Level = level, Code = code, Message = "m" } })[0];
            Assert.Equal((level, code, "m"), (back.Level, back.Code, back.Message));
        }
    }
}
