using System.Text;
using DalroVio.Entities;
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;
using IPALProtocol.Operations;
using Xunit;
using static IPALCommon.ProtocolData.IPALParameters;

namespace Armonia.Tests.IPALProtocol
{
    public class IPALCommandTests
    {
        private static string Ascii(byte[] b) => Encoding.ASCII.GetString(b);

        // A crossover frequency write as the channel model sends it, then the read reply parsed back.
        [Fact]
        public void CrossOverFrequency_WritesCodeAndHexFloat_AndReplyParsesBack()
        {
            var set = new SetCrossOverFrequencyCommand(1200f, 1, FilterChannels.Channel2);

            Assert.Equal(0x43, set.ProtocolType);
            Assert.Equal((byte)1, set.Index);
            Assert.Equal(FilterChannels.Channel2, set.Channel);
            Assert.Equal("44960000", Ascii(set.GetByteValue()));
            Assert.EndsWith("|SETPARAM|43", set.CommandId);

            var reply = new GetCrossOverFrequencyOperation(new byte[] { 0x00, 0x00, 0x96, 0x44, 0, 0, 0, 0 }, false);
            Assert.Equal(1200f, reply.Value);
            Assert.False(reply.Nack);
        }

        public static TheoryData<Command, byte> Codes => new()
        {
            { new GetLimiterAttackTimeCommand(LimiterIndex.PowerLimiter), 0xC4 },
            { new GetLimiterDecayTimeCommand(LimiterIndex.PowerLimiter), 0xC5 },
            { new SetLimiterDecayTimeCommand(10, LimiterIndex.PowerLimiter), 0xC5 },
            { new GetChannelGateThresholdCommand(), 0x8B },
            { new SetVirtualSpeakerSdCommand(1f), 0x99 },
            { new GetPhysicalSpeakerSdCommand(), 0xA6 },
            { new SetActiveInductanceCommand(1f), 0xBF },
        };

        [Theory, MemberData(nameof(Codes))]
        public void Commands_CarryTheParameterCodeOfTheirName(Command command, byte code)
        {
            Assert.Equal(code, ((DSPParamCommand)command).ProtocolType);
        }

        public static TheoryData<SetDSPParamCommand, string> Payloads => new()
        {
            { new SetChannelDelayCommand(-2), "FFFFFFFE" },
            { new SetChannelGateThresholdCommand(0x5A), "0000005A" },
            { new SetChannelPhaseReversedCommand(ChannelReversedType.Reversed), "00000001" },
            { new SetCrossOverAlignCommand(CrossOverFilterType.LinkwitzRiley, 0, FilterChannels.Channel1), "00000002" },
            // four flags packed first-argument-as-bit-0: true,false,true,false -> 0b0101
            { new SetChannelMiscellaneousCommand(true, false, true, false), "00000005" },
        };

        [Theory, MemberData(nameof(Payloads))]
        public void Payloads_AreEightHexDigitsMostSignificantFirst(SetDSPParamCommand command, string expected)
        {
            Assert.Equal(expected, Ascii(command.GetByteValue()));
        }

        [Fact]
        public void Replies_DecodeLittleEndianAndEnumFlags()
        {
            Assert.Equal(10000, new GetChannelDelayOperation(new byte[] { 0x10, 0x27, 0, 0, 0, 0, 0, 0 }, false).Value);
            Assert.Equal(ChannelModeType.Speaker, new GetChannelModeOperation(new byte[] { 0x07, 0, 0, 0, 0, 0, 0, 0 }, false).Value);
            Assert.Equal(ChannelReversedType.NotReversed, new GetChannelPhaseReversedOperation(new byte[8], true).Value);
        }

        [Theory]
        [InlineData(typeof(GetNameCommand), 10, 80)]
        [InlineData(typeof(GetLockPasswordCommand), 90, 40)]
        [InlineData(typeof(GetCurrentPresetNameCommand), 130, 80)]
        [InlineData(typeof(GetDisableDpcWarningsCommand), 211, 1)]
        [InlineData(typeof(GetSpareAreaValidationHeaderCommand), 0, 10)]
        public void SpareAreaReads_TargetTheNamedSlot(System.Type type, short address, short size)
        {
            var command = (BaseSpareAreaCommand)System.Activator.CreateInstance(type);
            Assert.Equal(address, command.Address);
            Assert.Equal(size, command.Size);
            Assert.EndsWith($"|{address}|{size}", command.CommandId);
        }

        [Fact]
        public void SpareAreaWrites_EncodeFlagAndText()
        {
            var flag = new SetPresetModifiedCommand(true);
            Assert.Equal((210, 1), (flag.Address, flag.Size));
            Assert.Equal(new byte[] { 1 }, flag.GetByteValue());
            Assert.Equal("PWRSFT_0", Ascii(new SetSpareAreaValidationHeaderCommand().GetByteValue()));
        }

        [Fact]
        public void SpareAreaReplies_RejectShortOrForeignData()
        {
            Assert.False(new GetPresetModifiedOperation().DecodeData(new byte[0]));

            var header = new GetSpareAreaValidationHeaderOperation();
            Assert.True(header.DecodeData(Encoding.ASCII.GetBytes("PWRSFT_0\0\0")));
            Assert.True(header.IsHeaderValid);
            Assert.Equal("0", header.SpareAreaVersion);

            var foreign = new GetSpareAreaValidationHeaderOperation();
            foreign.DecodeData(Encoding.ASCII.GetBytes("OTHER_0000"));
            Assert.False(foreign.IsHeaderValid);
            Assert.Null(foreign.SpareAreaVersion);

            var name = new GetNameOperation();
            Assert.True(name.DecodeData(Encoding.UTF8.GetBytes("Amp\0\0\0")));
            Assert.Equal("Amp", name.Value);
        }

        [Fact]
        public void BlockShorterThanItsDeclaredSize_IsRefused()
        {
            Assert.Throws<System.ArgumentException>(() => new FirmwareDSPTransferBlockCommand(0, 50, 0, new byte[20]));
        }
    }
}
