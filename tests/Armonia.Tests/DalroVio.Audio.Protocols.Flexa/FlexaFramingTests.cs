using System;
using DalroVio.Audio.Protocols.Flexa;
using DalroVio.Audio.Protocols.Flexa.Messages.Incoming;
using Xunit;

namespace Armonia.Tests.Flexa
{
    public class FlexaFramingTests
    {
        [Theory]
        [InlineData(new byte[] { 0x01, 0x01 }, 0x0A)]
        [InlineData(new byte[] { 0x40 }, 0x4A)]
        [InlineData(new byte[] { 0x20, 0x01 }, 0x2B)]
        [InlineData(new byte[] { 0x03, 0x05 }, 0x06)]
        public void ChecksumNeverEqualsZeroOrDelimiters(byte[] data, byte expected)
        {
            Assert.Equal(expected, Utilities.ComputeChecksum(data, data.Length));
        }

        [Fact]
        public void FrameEscapingKeepsDelimitersAndRoundTrips()
        {
            byte[] frame = { 0x40, 0x21, 0x1b, 0x05, 0x21 };
            var escaped = Utilities.GetEscapedFrame(frame);
            Assert.Equal(new byte[] { 0x40, 0x1b, 0x81, 0x1b, 0x7b, 0x05, 0x21 }, escaped);
            Assert.Equal(frame, Utilities.GetUnescapedBuffer(escaped, 0, escaped.Length));
        }

        [Theory]
        [InlineData(0x1000u, 4096u, 0)]
        [InlineData(20000u, 16384u, 1)]
        [InlineData(55000u, 53248u, null)]
        [InlineData(70000u, 65536u, null)]
        [InlineData(100u, 100u, null)]
        public void MapAddressFoldsPresetBlocks(uint map, uint expected, int? preset)
        {
            var bytes = BitConverter.GetBytes(Address.Compute(2, map));
            Assert.Equal(expected, Address.ToMapAddress(bytes, out var presetNum));
            Assert.Equal(preset, presetNum);
        }

        [Fact]
        public void DiscoveryReplyGivesModelAndUniqueId()
        {
            var frame = System.Text.Encoding.ASCII.GetBytes("@?DLPX|123!");
            var reply = new GetDiscoveryInfoResponse(frame, 0, frame.Length);
            Assert.True(reply.IsValid);
            Assert.True(reply.IsInitialized);
            Assert.Equal("DLPX|123", reply.UniqueId);
            Assert.Equal("DLPX|123", reply.DiscoveryString);
        }

        [Theory]
        [InlineData("@!")]
        [InlineData("@DLPX|1!")]
        public void MalformedDiscoveryReplyIsInvalid(string text)
        {
            var frame = System.Text.Encoding.ASCII.GetBytes(text);
            Assert.False(new GetDiscoveryInfoResponse(frame, 0, frame.Length).IsValid);
        }
    }
}
