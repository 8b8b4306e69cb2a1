using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;
using Xunit;

namespace Armonia.Tests.QuattroCanali
{
    public class QuattroCanaliCommandTests
    {
        public static TheoryData<DalroVio.Audio.Common.MemoryAreaAdv, uint, uint> Areas => new()
        {
            { new MetersAddresses(2), 0x10008, 28 },
            { new StatusAddresses(3), 0x1004C, 16 },
            { new AttenuationAddresses(1), 0x40084, 4 },
            { new MuteAddresses(2), 0x400C0, 1 },
            { new RailsAddress(2), 0x10084, 24 },
            { new GenericStatusAddresses(true), 0x100C0, 56 },
            { new GenericStatusAddresses(false), 0x100C0, 52 },
        };

        [Theory, MemberData(nameof(Areas))]
        public void MemoryAreas_SitAtTheirMappedAddresses(DalroVio.Audio.Common.MemoryAreaAdv area, uint start, uint size)
        {
            Assert.Equal((start, size, start + size), (area.StartAddress, area.Size, area.EndAddress));
        }

        [Fact]
        public void ChannelCommands_KeepPerChannelIds()
        {
            Assert.EndsWith("SetMuteCommand-ch2", new SetMuteCommand(2, true).CommandId);
            Assert.NotEqual(new SetChannelAttenuationCommand(0, -3).CommandId, new SetChannelAttenuationCommand(1, -3).CommandId);
            Assert.Equal(string.Empty, new SetNameCommand(null).Name);
        }
    }
}
