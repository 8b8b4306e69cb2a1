using DalroVio.Audio.Common;
using DalroVio.Audio.Protocols.Adau;
using DalroVio.Audio.Protocols.Adau.Messages;
using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;
using Xunit;

namespace Armonia.Tests.AdauProtocol
{
    public class AdauMessageTests
    {
        // STX, source "01", id 'J', model "MD", tag 0x1234, then one read collection of module 1's mute switch.
        private static readonly byte[] MuteReplyHead = { 2, 48, 49, 74, 77, 68, 0x34, 0x12, 0, 0, 82, 0x00, 0x07, 0x10, 0x05, 1, 0 };

        [Fact]
        public void GetMuteSw_RequestFrame_AndReplyValue()
        {
            // As the handler builds it for a GetMuteCommand: entity id, message id as tag, module id.
            var request = new GetMuteSwRequest("01", 0x1234, 1);
            // STX, "01", 'J', tag, 'R' + address 0x05100700 + size 1 (little-endian), XOR checksum, ETX.
            Assert.Equal(new byte[] { 2, 48, 49, 74, 0x34, 0x12, 0, 0, 82, 0x00, 0x07, 0x10, 0x05, 1, 0, 46, 3 }, request.Encode());

            var frame = MuteReplyHead.Concat(new byte[] { 1, 0x26, 3 }).ToArray();
            var reply = new BaseIncomingMessage(0, frame, 0, frame.Length);
            Assert.True(reply.IsValid);
            Assert.Equal(1u, reply.ModuleId);
            Assert.Equal(request.ReferenceId, reply.ReferenceId);
            Assert.True(reply.Collections[0].GetBoolean(0));
        }

        [Theory]
        [InlineData(new byte[] { 2, 48, 49, 74, 77, 68, 0x34, 0x12, 0, 0, 3 })]            // shorter than a frame
        [InlineData(new byte[] { 2, 48, 49, 74, 77, 68, 0x34, 0x12, 0, 0, 88, 0, 7, 16, 5, 1, 0, 1, 0, 3 })] // unknown collection type 'X'
        public void MalformedReply_IsInvalid(byte[] frame)
        {
            Assert.False(new BaseIncomingMessage(0, frame, 0, frame.Length).IsValid);
        }

        [Fact]
        public void ReservedBytesInsideTheFrame_AreEscaped()
        {
            // Tag 2 equals the frame start byte: it goes out as ESC, 2 + 64.
            var bytes = new GetMuteSwRequest("01", 2, 1).Encode();
            Assert.Equal(new byte[] { 27, 66, 0, 0, 0 }, bytes.Skip(4).Take(5).ToArray());
            Assert.Equal(2, bytes[0]);
            Assert.Equal(3, bytes[^1]);
        }

        [Theory]
        [InlineData(0x05101234u, 0x1000u, 0)]
        [InlineData(0x0520A000u, 0xA000u, 3)]
        [InlineData(0x05117000u, 0x10000u, null)]
        [InlineData(0x0500D100u, 0xD000u, null)]
        [InlineData(0x05003800u, 0x3800u, null)]
        public void ToMapAddress_FindsRegionAndPreset(uint address, uint expected, int? preset)
        {
            Assert.Equal(expected, Address.ToMapAddress(BitConverter.GetBytes(address), out var presetNum));
            Assert.Equal(preset, presetNum);
        }

        [Fact]
        public void GenericRequest_WritesGoFirst()
        {
            var write = new GenericRCPRequest("01", 1, 0, new RCPWriteParametersCollection(0x05000400, new byte[] { 1 }));
            var read = new GenericRCPRequest("01", 1, 0, new RCPReadParametersCollection(0x05000400, 1));
            Assert.Equal(3, write.Priority);
            Assert.Equal(6, read.Priority);
        }
    }
}
