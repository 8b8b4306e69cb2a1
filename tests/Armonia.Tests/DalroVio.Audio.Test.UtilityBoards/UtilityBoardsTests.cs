using DalroVio.Audio.Test.UtilityBoards;
using FTD2XX_NET;
using Xunit;

namespace Armonia.Tests.UtilityBoards
{
    // One class: the FTDI stand-in's device table is shared, so these run one after another.
    public class UtilityBoardsTests
    {
        static FTDI.FT_DEVICE_INFO_NODE Attach(string description, byte pins)
        {
            FTDI.AttachedDevices.Clear();
            var board = new FTDI.FT_DEVICE_INFO_NODE { Description = description, SerialNumber = "FT1", PinStates = pins };
            FTDI.AttachedDevices.Add(board);
            return board;
        }

        [Theory]
        [InlineData("JTAG", "DSP", 0b00001001, 0b00000011)]
        [InlineData("JTAG", "SOA", 0b00001011, 0b00000001)]
        [InlineData("Serial", "DSP", 0b00001000, 0b00000100)]
        [InlineData("Both", "AES67", 0b11111111, 0b11110110)]
        [InlineData("Both", "SOA", 0b11111111, 0b11110000)]
        public void MezzoProgRoutesJtagAndSerial(string call, string selector, int before, int after)
        {
            var board = Attach("MEZZO_PROG_2 A", (byte)before);
            var prog = new MezzoProgClass();
            string msg;
            bool ok = call == "JTAG" ? prog.SetJTAG(selector, out msg)
                : call == "Serial" ? prog.SetSerial(selector, out msg) : prog.SetJTAGAndSerial(selector, out msg);
            Assert.True(ok);
            Assert.Equal("OK", msg);
            Assert.Equal(MezzoProgClass.MezzoProgTypeEnum.MEZZO_PROG_2, prog.MezzoProgType);
            Assert.Equal((byte)after, board.PinStates);
            Assert.False(prog.SetJTAG("XYZ", out msg));
            Assert.Equal("ERROR: field unknown", msg);
        }

        [Fact]
        public void MezzoSelfClosesAndOpensRelaysAndReportsAMissingBoard()
        {
            var board = Attach("MEZZO_SELF", 0b00000100);
            var self = new MezzoSelfClass();
            Assert.True(self.GetStatus());
            Assert.True(self.OUT34IN12_Set("OUT34>IN12_CLOSE", out _));
            Assert.True(self.ANAtoJACK_Set("ANA>JACK_close", out _));
            Assert.Equal(0b00000001, board.PinStates);

            FTDI.AttachedDevices.Clear();
            var none = new MezzoSelfClass();
            Assert.False(none.GetStatus());
            Assert.False(none.OUT12IN34_Set("OUT12>IN34_CLOSE", out string msg));
            Assert.Equal("ERROR: FT_DEVICE_NOT_FOUND", msg);
        }

        [Theory]
        [InlineData("SHUTDOWN", 0b11110010, true)]
        [InlineData("NORMAL", 0b11111101, true)]
        [InlineData("BOOT", 0b11111000, true)]
        [InlineData("DISCHARGE", 0b11111100, true)]
        [InlineData("shutdown", 0b11111111, false)]
        public void WfsAliSetsThePowerMode(string mode, int pins, bool ok)
        {
            var board = Attach("WFS_ALI", 0xFF);
            Assert.Equal(ok, new WfsAliClass().SetSerial(mode, out _));
            Assert.Equal((byte)pins, board.PinStates);
        }
    }
}
