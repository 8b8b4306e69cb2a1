using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using Xunit;

namespace Armonia.Tests.FlexaMezzo
{
    public class MezzoMemoryMapTests
    {
        [Fact]
        public void MapLaysOutBlocksAndRegistersKeys()
        {
            var map = MezzoMemoryMap.Map;
            Assert.Equal("crc.flexa.matrix", map.ToArmoniaKey(map.Matrix));
            Assert.Same(map.Matrix, map.ToMemoryArea("CRC.Flexa.Matrix"));
            var fw = map.SpeakerMate.SpeakerMateFWUpdate.SpeakerMateFWArea;
            Assert.Equal(0xA10000u + 256 + 5, fw.SpeakerMateFW.StartAddress);
            Assert.Equal(0xA30005u, map.SpeakerMate.SpareArea.SpareFW.StartAddress);
        }

        [Fact]
        public void FindLockingAreasMatchesDeviceKey()
        {
            var way2 = Assert.Single(MezzoMemoryMap.FindLockingAreas("flexa.ways.1.eq"));
            Assert.Same(MezzoMemoryMap.Map.Info.ReadWriteClientArea.ClientSpare.Locking.Way2Eq, way2);
            Assert.Empty(MezzoMemoryMap.FindLockingAreas("flexa.ways.9.eq"));
        }

        [Theory]
        [InlineData(MainBaseArea.Types.String, 6, "abc", new byte[] { 97, 98, 99, 0, 0, 0 })]
        [InlineData(MainBaseArea.Types.String, 2, "abc", new byte[] { 97, 98 })]
        [InlineData(MainBaseArea.Types.UInt16, 2, 0x1234, new byte[] { 0x34, 0x12 })]
        [InlineData(MainBaseArea.Types.SpeakerLayout, 4, "1 2 3", new byte[] { 1, 2, 3, 0 })]
        public void FieldBytesAreFittedToSize(MainBaseArea.Types type, int size, object value, byte[] expected)
        {
            var area = new MainBaseArea(null, 100, 120);
            var field = area.AddField(size, type);
            Assert.Equal(expected, field.GetBytes(value));
        }

        [Fact]
        public void StringFieldReadsBackUpToNul()
        {
            var field = new MainBaseArea(null, 0, 8).AddField(8, MainBaseArea.Types.String);
            Assert.Equal("abc", field.GetValue(field.GetBytes("abc")));
        }

        [Fact]
        public void PackedReadDecodesSubFieldAtItsOffset()
        {
            var pack = new MainBaseArea(null, 100, 110);
            pack.AddSpace(2);
            var sub = pack.AddField(2, MainBaseArea.Types.UInt16);
            Assert.Equal((ushort)0x1234, pack.GetValue(new byte[] { 9, 9, 0x34, 0x12, 0 }, sub));
            Assert.Null(sub.GetValue(new byte[4], pack));
        }
    }
}
