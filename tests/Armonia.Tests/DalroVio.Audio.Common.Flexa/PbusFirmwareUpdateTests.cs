using System.Linq;
using DalroVio.Audio.Common.Flexa.Commands.PbusFwUpdate;
using DalroVio.Mathematics;
using Xunit;

namespace Armonia.Tests.Flexa
{
    public class PbusFirmwareUpdateTests
    {
        [Fact]
        public void UpdateFirmware_SplitsPadsAndSignsBlocks()
        {
            byte[] firmware = Enumerable.Range(0, 2600).Select(i => (byte)i).ToArray();

            var update = new UpdateFirmwareCommand(firmware, "127.0.0.1");

            var commands = update.Commands;
            Assert.IsType<InitializeFirmwareUpdateCommand>(commands[0]);
            var blocks = commands.OfType<WriteFirmwareBlockCommand>().ToArray();
            Assert.Equal(new[] { 0, 1024, 2048 }, blocks.Select(b => b.MemoryAddressOffset));
            Assert.Equal(560, blocks[2].FirmwareBlockData.Length);
            Assert.All(blocks[2].FirmwareBlockData.Skip(552), b => Assert.Equal(0xFF, b));
            Assert.Equal(3, update.TotalSteps);

            var final = Assert.IsType<FinalizeFirmwareUpdateCommand>(commands[^1]);
            Assert.Equal(2608u, final.FwLength);
            ushort crc = blocks.Aggregate((ushort)0, (c, b) => CRC16.Compute(c, b.FirmwareBlockData));
            Assert.Equal(crc, final.Crc16);
        }

        [Theory]
        [InlineData(2048, 2, 2048u)]
        [InlineData(0, 0, 0u)]
        public void UpdateFirmware_WholeBlocksNeedNoPadding(int size, int blockCount, uint length)
        {
            var update = new UpdateFirmwareCommand(new byte[size], "127.0.0.1");

            Assert.Equal(blockCount, update.Commands.OfType<WriteFirmwareBlockCommand>().Count());
            Assert.Equal(blockCount, update.TotalSteps);
            Assert.Equal(length, ((FinalizeFirmwareUpdateCommand)update.Commands[^1]).FwLength);
        }
    }
}
