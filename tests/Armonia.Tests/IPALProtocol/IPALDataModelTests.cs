using IPALCommon.ProtocolData;
using Xunit;

namespace Armonia.Tests.IPALProtocol
{
    public class IPALDataModelTests
    {
        [Fact]
        public void ChannelParametersClone_IsDeep()
        {
            var original = new ChannelParameters { Delay = 7 };
            original.GateParams.Threshold = 3;
            var copy = original.Clone();
            copy.GateParams.Threshold = 9;
            copy.PressureModParams.PressureCtrlSlope = 12;
            Assert.Equal((7, (byte)3, (ushort)0), (copy.Delay, original.GateParams.Threshold, original.PressureModParams.PressureCtrlSlope));
        }

        private sealed class Decoder : ByteArrayToDataMap
        {
            public static byte[] Decode(byte[] text) => decodeHexArray(text);
        }

        // Hex text read back from a reply gives the value it was written from.
        [Fact]
        public void HexText_DecodesBackToItsValue()
        {
            var text = DataToByteArrayMap.Convert(0x12A5C30Fu);
            Assert.Equal(0x12A5C30Fu, ByteArrayToDataMap.CastTo(0u, Decoder.Decode(text)));
        }

        // A text longer than four bytes gives the 8-character form of its first four bytes.
        [Fact]
        public void StringLongerThanFourBytes_GivesEightCharacters()
        {
            var text = DataToByteArrayMap.Convert("Hello", System.Text.Encoding.ASCII);
            Assert.Equal("6C6C6548", System.Text.Encoding.ASCII.GetString(text));
        }
    }
}
