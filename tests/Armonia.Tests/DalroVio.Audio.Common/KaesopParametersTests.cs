using System.IO;
using System.Linq;
using System.Net;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Mathematics;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class KaesopParametersTests
    {
        // Board settings go out as (id, 4-byte value) entries; the CRC runs over the values alone, in message order.
        [Fact]
        public void SettingsRoundTripAndCrcCoversTheValuesSent()
        {
            var sent = new KAESOPParametersCollection { StaticIpAddress = IPAddress.Parse("192.168.1.20"), AES3Gain = 6.05, AddressingMode = AddressingMode.Static };
            var stream = new MemoryStream();
            sent.Encode(stream);
            var bytes = stream.ToArray();
            Assert.Equal(18, bytes.Length);

            var values = Enumerable.Range(0, 3).SelectMany(i => bytes.Skip(i * 6 + 2).Take(4)).ToArray();
            Assert.Equal(CRC16.Compute(0, values), sent.GetCRC());

            var received = new KAESOPParametersCollection();
            Assert.True(received.Decode(bytes, 0, bytes.Length, out var decoded));
            Assert.Equal(18, decoded);
            Assert.Equal(sent.StaticIpAddress, received.StaticIpAddress);
            Assert.Equal(6.0, received.AES3Gain.Value, 6);
            Assert.Equal(AddressingMode.Static, received.AddressingMode);
            Assert.Null(received.StaticGateway);
        }

        // A reply entry whose id this version does not know (newer firmware) is skipped with its 4 value bytes.
        [Fact]
        public void UnknownEntryIsSkippedAndTheNextOneDecoded()
        {
            var stream = new MemoryStream();
            stream.Write(new byte[] { 0xFF, 0x7F, 1, 2, 3, 4 });
            new KAESOPParametersCollection { AES3Gain = 6.0 }.Encode(stream);
            var bytes = stream.ToArray();

            var received = new KAESOPParametersCollection();
            Assert.True(received.Decode(bytes, 0, bytes.Length, out var decoded));
            Assert.Equal(12, decoded);
            Assert.Equal(6.0, received.AES3Gain.Value, 6);
            Assert.Null(received.StaticIpAddress);
        }

        [Fact]
        public void EmptySettingsHaveZeroCrcAndShortReplyDecodesNothing()
        {
            Assert.Equal(0, new KAESOPParametersCollection().GetCRC());
            Assert.False(new KAESOPParametersCollection().Decode(new byte[5], 0, 5, out var decoded));
            Assert.Equal(0, decoded);
        }
    }
}
