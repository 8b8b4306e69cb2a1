using System.Linq;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Mathematics;
using Xunit;

namespace Armonia.Tests.QuattroCanali
{
    public class QuattroCanaliFirmwareTests
    {
        // A firmware image becomes init, 1024-byte writes, a padded tail and the final CRC command.
        [Fact]
        public void UpdateFirmware_SplitsPadsAndChecksumsTheImage()
        {
            var image = Enumerable.Range(0, 2600).Select(i => (byte)i).ToArray();
            var update = new UpdateFirmwareCommand(image, "127.0.0.1");
            var parts = update.Commands;

            Assert.Equal(5, parts.Count);
            Assert.IsType<InitializeFirmwareUpdateCommand>(parts[0]);
            var writes = parts.Skip(1).Take(3).Cast<WriteFirmwareBlockCommand>().ToList();
            Assert.Equal(new[] { 0, 1024, 2048 }, writes.Select(w => w.MemoryAddressOffset));
            var tail = writes[2].FirmwareBlockData;
            Assert.Equal(560, tail.Length);
            Assert.Equal(image[2599], tail[551]);
            Assert.All(tail.Skip(552), b => Assert.Equal(0xFF, b));

            var final = Assert.IsType<FirmwareUpdateCommand>(parts[4]);
            Assert.Equal(2608u, final.FwLength);
            ushort crc = 0;
            foreach (var w in writes) crc = CRC16.Compute(crc, w.FirmwareBlockData);
            Assert.Equal(crc, final.Crc16);
            Assert.Equal(3, update.TotalSteps);
        }

        [Fact]
        public void UpdateFirmware_ExactMultipleOfABlock_HasNoTail()
        {
            var update = new UpdateFirmwareCommand(new byte[2048], "127.0.0.1");
            Assert.Equal(4, update.Commands.Count);
            Assert.Equal(2048u, ((FirmwareUpdateCommand)update.Commands[3]).FwLength);
        }
    }
}
