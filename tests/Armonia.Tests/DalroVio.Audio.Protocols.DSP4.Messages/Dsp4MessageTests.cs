using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Enum;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.CrossoverFilter;
using Xunit;

namespace Armonia.Tests.Dsp4Messages;

public class Dsp4MessageTests
{
    // Channel 2 of the working preset starts at 0x04812800; the second crossover block is 0x220 in.
    [Theory]
    [InlineData(7, new byte[] { 0x07, 0x00, 0x00, 0x00 })]
    [InlineData(0x1B, new byte[] { 0x1B, 0x5B, 0x00, 0x00, 0x00 })] // a reserved byte goes out escaped
    public void CrossoverRead_IsFramedAndAddressed(int tag, byte[] tagOnWire)
    {
        var frame = new CrossoverFilterRequest(tag, PresetNumberEnum.Current, DSPChannelIdentifier.Channel2, XOverFilterEnum.Filter2).Encode();

        byte[] body = [.. tagOnWire, (byte)'R', 0x20, 0x2A, 0x81, 0x04, 0x0C, 0x00];
        Assert.Equal(0x02, frame[0]);
        Assert.Equal(body, frame[1..(1 + body.Length)]);
        Assert.Equal(0x03, frame[^1]);
    }

    private static byte[] Reply(uint address, byte[] data, int dataBytesSent)
    {
        var body = new List<byte> { 0x30, 0x30, 0x52, 0x00, 0x00 };
        body.AddRange(BitConverter.GetBytes(42));
        body.Add((byte)'R');
        body.AddRange(BitConverter.GetBytes(address));
        body.AddRange(BitConverter.GetBytes((ushort)data.Length));
        body.AddRange(data.Take(dataBytesSent));
        var frame = new List<byte> { 0x02 };
        frame.AddRange(DalroVio.Audio.Network.Protocols.RCP.Utilities.GetEscapedBuffer(body.ToArray(), 0, body.Count));
        frame.AddRange(new byte[] { 0x11, 0x22, 0x03 });
        return frame.ToArray();
    }

    private static byte[] PowerLimiterData(ushort code)
    {
        var d = new List<byte>();
        d.AddRange(BitConverter.GetBytes(code));
        d.AddRange(BitConverter.GetBytes((ushort)1));
        d.AddRange(BitConverter.GetBytes(20.5f));
        d.AddRange(BitConverter.GetBytes(0.01f));
        d.AddRange(BitConverter.GetBytes(0.5f));
        d.AddRange(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 });
        return d.ToArray();
    }

    [Theory]
    [InlineData(1, Dsp4PowerLimiterMode.Soft_Compressor)]
    [InlineData(3, Dsp4PowerLimiterMode.Two_Step_Compressor)]
    [InlineData(4, Dsp4PowerLimiterMode.Limit)]
    public void PowerLimiterReply_IsReadBack(ushort code, Dsp4PowerLimiterMode mode)
    {
        var data = PowerLimiterData(code);
        var reply = new PowerLimiterResponse(Reply(0x04815000, data, data.Length), 0, Reply(0x04815000, data, data.Length).Length);

        Assert.True(reply.IsValid);
        Assert.Equal(42, reply.Tag32);
        Assert.Equal(DSPChannelIdentifier.Channel3, reply.Channel);
        Assert.Equal(PresetNumberEnum.Current, reply.Preset);
        Assert.Equal(mode, reply.Mode);
        Assert.True(reply.IsEnabled);
        Assert.Equal(20.5, reply.Threshold);
        Assert.True(reply.SoftEnable);
        Assert.False(reply.CrossLimEnable);
    }

    [Fact]
    public void ShortPowerLimiterReply_IsInvalid()
    {
        var frame = Reply(0x04815000, PowerLimiterData(2), 10);

        Assert.False(new PowerLimiterResponse(frame, 0, frame.Length).IsValid);
    }

    // The second preset block starts at 0x04830000; channel 2's damping words sit 0x2800 + 0x410 in.
    [Fact]
    public void DampingReplyOfTheSecondPreset_NamesItsChannel()
    {
        byte[] data = [1, 0, 0, 0, .. BitConverter.GetBytes(3.5f)];
        var frame = Reply(0x04832C10, data, data.Length);
        var reply = new OutputDampingValuesResponse(frame, 0, frame.Length);

        Assert.True(reply.IsValid);
        Assert.Equal(DSPChannelIdentifier.Channel2, reply.Channel);
        Assert.Equal(PresetNumberEnum.User1, reply.PresetNumber);
    }

    [Fact]
    public void InputSelectionWrite_CarriesTheSelection()
    {
        var write = (DalroVio.Audio.Common.RCPWriteParametersCollection)new InputSelectionRequest(1, InputChannelSelectionEnum.DigitalStreamA).Collections[0];

        Assert.Equal(new[] { (byte)InputChannelSelectionEnum.DigitalStreamA }, write.Data);
    }

    // The meters block holds one float per meter; the power-limiter gain reductions sit at 0x54 to 0x60.
    [Fact]
    public void MetersReply_ReadsThePowerLimiterGainReductions()
    {
        var data = new byte[0xA4];
        BitConverter.GetBytes(0.5f).CopyTo(data, 0x54);
        BitConverter.GetBytes(0.25f).CopyTo(data, 0x60);
        var frame = Reply(0x04802000, data, data.Length);
        var reply = new DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.MetersResponse(frame, 0, frame.Length);

        Assert.Equal(0.5, reply.PW_GR0);
        Assert.Equal(0.25, reply.PW_GR3);
    }

    // The limiter block: peak limiter in the first 16 bytes, then the power limiter's mode word, enable word,
    // max output, attack, release and two flags, as the power limiter writes address them.
    [Theory]
    [InlineData(2, 0, Dsp4PowerLimiterMode.Watts)]
    [InlineData(4, 1, Dsp4PowerLimiterMode.Volts)]
    public void LimiterReply_ReadsThePowerLimiterAfterItsModeAndEnableWords(ushort code, ushort enable, Dsp4PowerLimiterMode mode)
    {
        var data = new List<byte>();
        data.AddRange(new byte[] { 1, 0, 0, 0 });
        data.AddRange(Floats(1.5f, 2f, 3f));
        data.AddRange(BitConverter.GetBytes(code));
        data.AddRange(BitConverter.GetBytes(enable));
        data.AddRange(Floats(20.5f, 10f, 100f));
        data.AddRange(new byte[] { 0, 0, 0, 0, 1, 0, 0, 0 });
        var frame = Reply(new LimiterStruct(1).AbsoluteAddress, data.ToArray(), data.Count);
        var reply = new DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel.Limiter.GetLimiterResponse(frame, 0, frame.Length);

        Assert.Equal(mode, reply.Mode);
        Assert.Equal(enable == 1, reply.PowerIsEnabled);
        Assert.Equal(20.5, reply.PowerMaxOut);
        Assert.Equal(10, reply.PowerAttackTime);
        Assert.Equal(100, reply.PowerReleaseTime);
        Assert.False(reply.GarsaLinEnable);
        Assert.True(reply.PowerCrossLimiterEnable);
    }

    private static byte[] Floats(params float[] values) => values.SelectMany(BitConverter.GetBytes).ToArray();

    // A user-area chunk reads the requested length from the requested offset.
    [Fact]
    public void PresetUserAreaRead_CoversTheRequestedRange()
    {
        var first = (DalroVio.Audio.Common.GenericRCPParametersCollection<ushort>)new PresetUserAreaDataRequest(1, PresetNumberEnum.Current, 0, 1000).Collections[0];
        var second = (DalroVio.Audio.Common.GenericRCPParametersCollection<ushort>)new PresetUserAreaDataRequest(2, PresetNumberEnum.Current, 1000, 1000).Collections[0];

        Assert.Equal(1000, second.Size);
        Assert.Equal(first.Address + 1000, second.Address);
    }

    [Fact]
    public void ReplyOutsideThePresetBlocks_IsInvalid()
    {
        var data = PowerLimiterData(2);
        var frame = Reply(0x04900000, data, data.Length);

        Assert.False(new PowerLimiterResponse(frame, 0, frame.Length).IsValid);
    }
}
