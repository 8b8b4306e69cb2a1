using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.Output;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.DSP4.ParameterClasses;
using DalroVio.Entities.Components;
using Xunit;

namespace Armonia.Tests.Dsp4Common;

public class Dsp4CommonTests
{
    // Preset blocks are 0x20000 apart from 0x04810000; system parameters sit 0xE010 into a block.
    [Theory]
    [InlineData(PresetNumberEnum.Factory, 0x0481E010u)]
    [InlineData(PresetNumberEnum.User1, 0x0483E010u)]
    public void SystemParametersArea_FollowsThePreset(PresetNumberEnum preset, uint address)
    {
        var area = new SystemParametersAddresses(preset);

        Assert.Equal(address, area.AbsoluteAddress);
        Assert.Equal((ushort)0x18, area.Size);
    }

    [Fact]
    public void Escaping_ProtectsReservedBytesAndIsUndone()
    {
        byte[] plain = { 0x01, 0x02, 0x03, 0x1B, 0x7B, 0x7D, 0x40 };

        var escaped = EscapeUtil.GetEscapedBuffer(plain);

        Assert.Equal(new byte[] { 0x01, 0x1B, 0x42, 0x1B, 0x43, 0x1B, 0x5B, 0x1B, 0xBB, 0x1B, 0xBD, 0x40 }, escaped);
        Assert.Equal(plain, EscapeUtil.GetUnescapedBuffer(escaped, 0, escaped.Length));
    }

    [Fact]
    public void SourceLocking_RoundTripsThroughItsFrame()
    {
        var sent = new SourceLockingParametersCollection { DigitalMode = (LockingType)1, InputPhaseReverse = (LockingType)2, SourceLockCode = 0xBEEF };
        var frame = sent.Encode();
        var read = new SourceLockingParametersCollection();

        Assert.Equal(8, frame.Length);
        Assert.True(read.Decode(frame, 0, frame.Length, out var used));
        Assert.Equal(8, used);
        Assert.Equal(sent.DigitalMode, read.DigitalMode);
        Assert.Equal(sent.InputPhaseReverse, read.InputPhaseReverse);
        Assert.Equal(0xBEEF, read.SourceLockCode);
        Assert.False(read.Decode(frame, 0, 7, out _));
    }

    [Fact]
    public void OutputEqLocking_RoundTripsThroughIts119ByteFrame()
    {
        var sent = new OutputEqParametersCollection { Channel3Delay = (LockingType)1, PreOutputCustomFir = (LockingType)2, OutputEqLockCode = 0x1234 };
        sent.ChannelParametricFilters[63] = (LockingType)1;
        var frame = sent.Encode();
        var read = new OutputEqParametersCollection();

        Assert.Equal(119, frame.Length);
        Assert.True(read.Decode(frame, 0, frame.Length, out var used));
        Assert.Equal(119, used);
        Assert.Equal(sent.Channel3Delay, read.Channel3Delay);
        Assert.Equal(sent.PreOutputCustomFir, read.PreOutputCustomFir);
        Assert.Equal((LockingType)1, read.ChannelParametricFilters[63]);
        Assert.Equal(0x1234, read.OutputEqLockCode);
    }

    // Each success queues only the next step, so a preset read asks for the user area once.
    [Fact]
    public void GetPreset_ReadsTheUserAreaOnce()
    {
        var read = new ProbedPreset();
        for (int i = 0; i < 4; i++)
            read.Succeed(read.Commands[i]);

        Assert.Equal(4, read.Commands.OfType<GetOutputChannel>().Count());
        Assert.Single(read.Commands.OfType<GetPresetUserArea>());
    }

    // The parts follow each other without a gap and end at the 0x80000-byte image size.
    [Fact]
    public void GetFirmware_ReadsTheWholeImageInContiguousParts()
    {
        var read = new ProbedFirmware();
        for (int i = 0; i < read.Commands.Count; i++)
            read.Succeed(read.Commands[i], new UpdateFirmwarePart(new Part { Data = new byte[((ReadFirmwarePart)read.Commands[i]).Length] }));

        int next = 0;
        foreach (ReadFirmwarePart part in read.Commands)
        {
            Assert.Equal(next, part.Offset);
            next += part.Length;
        }
        Assert.Equal(0x80000, next);
    }

    // A locked slot is written as not editable.
    [Fact]
    public void SetPresetData_WritesALockedSlotAsNotEditable()
    {
        var write = new SetPresetData(2, true, "Main", true, 1234);

        Assert.False(write.Commands.OfType<SetSpecificPreset>().Single().IsEditable);
    }

    // The shelving fields lie at 8 (frequency), 12 (gain) and 16 (slope) of each 12-byte record
    // in the equalizer's block.
    [Theory]
    [InlineData(0u, 8u, 12u, 16u)]
    [InlineData(1u, 20u, 24u, 28u)]
    public void ShelvingFields_LieInsideTheirEqualizerBlock(uint slove, uint fc, uint gain, uint slope)
    {
        uint block = new InputEqualizerStruct(3).AbsoluteAddress;

        Assert.Equal(block + fc, new FcShelving(slove, 3).AbsoluteAddress);
        Assert.Equal(block + gain, new GainShelving(slove, 3).AbsoluteAddress);
        Assert.Equal(block + slope, new SloveShelving(slove, 3).AbsoluteAddress);
    }

    private class ProbedPreset : GetPreset
    {
        public ProbedPreset() : base(PresetNumberEnum.User1) { }
        public void Succeed(DalroVio.Entities.Command command) => OnInnerCommandSucceeded(command, new Armonia.Tests.Entities.OtherReport());
    }

    private class ProbedFirmware : GetFirmware
    {
        public void Succeed(DalroVio.Entities.Command command, DalroVio.Entities.Operation operation) => OnInnerCommandSucceeded(command, operation);
    }

    private class Part : IFirmwarePart
    {
        public byte[] Data { get; set; }
    }
}
