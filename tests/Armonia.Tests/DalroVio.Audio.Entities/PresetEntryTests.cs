using System.Linq;
using System.Text;
using DalroVio.Audio.Entities.Presets;
using Xunit;

namespace Armonia.Tests.AudioEntities
{
    public class PresetEntryTests
    {
        // "123456789" followed by its CRC-16/ARC (0xBB3D) little-endian, as the preset builder ends a binary.
        private static byte[] Binary() => Encoding.ASCII.GetBytes("123456789").Concat(new byte[] { 0x3D, 0xBB }).ToArray();

        [Fact]
        public void PresetBinaryWithItsTrailingCrcIsValid()
        {
            Assert.True(PresetEntry.ValidatePresetData(Binary()));
        }

        [Theory]
        [InlineData(0)]   // a payload byte changed
        [InlineData(10)]  // the stored CRC changed (high byte)
        public void CorruptPresetBinaryIsRejected(int index)
        {
            var data = Binary();
            data[index] ^= 0x01;
            Assert.False(PresetEntry.ValidatePresetData(data));
        }

        [Fact]
        public void BinaryTooShortForACrcIsRejected()
        {
            Assert.False(PresetEntry.ValidatePresetData(new byte[] { 0x00 }));
        }
    }
}
