using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Extensions;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class RcpAdvancedCollectionTests
    {
        // A write request for a memory area, and the device's answer to a read of the same area,
        // decoded field by field through the area's own layout.
        [Fact]
        public void WriteEncodesHeaderAndPayload_ReadReplyDecodesThroughTheArea()
        {
            var area = new MemoryAreaDetailed(null, 0x2000, 0x2008);
            var gain = area.AddField(4, MemoryAreaDetailed.Types.Float);
            var count = area.AddField(4, MemoryAreaDetailed.Types.UInt32);
            var payload = gain.GetBytes(-6.5f).Concat(count.GetBytes(3u)).ToArray();

            var request = new RCPAdvWriteParametersCollection(area, payload).Encode();

            Assert.Equal(new byte[] { 0x57, 0x00, 0x20, 0, 0, 8, 0, 0, 0 }, request.Take(9));
            Assert.Equal(payload, request.Skip(9));

            var reply = request.ToArray();
            reply[0] = RCPAdvReadParametersCollection.READ_ID;
            var read = new RCPAdvReadParametersCollection();
            Assert.True(read.Decode(reply, 0, reply.Length, out var decoded));
            Assert.Equal(17, decoded);
            Assert.Equal((0x2000u, 8u), (read.Address, read.Size));
            Assert.Equal(-6.5f, area.GetSingle(read, gain));
            Assert.Equal(3u, area.GetUInt32(read, count));
            Assert.Equal(17, read.GetExpectedPackageSize());
        }

        [Theory]
        [InlineData(12)]   // header, but fewer payload bytes than Size
        [InlineData(14)]   // a count past the end of the buffer
        public void ReadReplyThatDoesNotFitIsRejected(int count)
        {
            var buffer = new byte[13];
            buffer[0] = RCPAdvReadParametersCollection.READ_ID;
            buffer[5] = 4;

            var read = new RCPAdvReadParametersCollection();

            Assert.False(read.Decode(buffer, 0, count, out _));
            Assert.False(read.HasData);
        }

        [Fact]
        public void CrcReplyCarriesTheChecksumAfterTheHeader()
        {
            var reply = new byte[] { 0x43, 0x10, 0, 0, 0, 0x40, 0, 0, 0, 0x34, 0x12 };
            var crc = new RCPAdvReadCRCParametersCollection();

            Assert.True(crc.Decode(reply, 0, reply.Length, out var decoded));
            Assert.Equal(11, decoded);
            Assert.Equal((0x10u, 0x40u, (ushort)0x1234), (crc.Address, crc.Size, crc.CRC));
            Assert.False(new RCPAdvReadCRCParametersCollection().Decode(reply, 0, 10, out _));
        }

        // Requests are sent in packages limited in bytes and in number of collections.
        [Fact]
        public void SplitBySizeKeepsEachPackageWithinBothLimits()
        {
            var reads = Enumerable.Range(0, 5).Select(i => new RCPAdvReadParametersCollection((uint)i * 16, 16)).ToList();

            var packages = reads.SplitBySize(60, 10).Select(p => p.Count).ToList();
            Assert.Equal(new[] { 2, 2, 1 }, packages);
            Assert.Equal(new[] { 3, 2 }, reads.SplitBySize(1000, 3).Select(p => p.Count));
            Assert.Throws<OutOfMemoryException>(() => reads.SplitBySize(20, 10).ToList());
        }
    }
}
