using System;
using DalroVio.Audio.Common;
using MemoryMap = DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input;

/// <summary>
/// Reads one 32-byte input equalizer filter, laid out as the group filter reply reads it: a flags
/// word, the type word, the layer, then frequency, gain and slope of the A and B sides.
/// </summary>
public class FilterResponse : BaseIncomingMessage
{
    public uint Id { get; private set; }

    public bool Enable { get; private set; }

    public bool IsActive { get; private set; }

    public uint Type { get; private set; }

    public int Layer { get; private set; }

    public double FrequencyA { get; private set; }

    public double GainA { get; private set; }

    public double SlopeA { get; private set; }

    public double FrequencyB { get; private set; }

    public double GainB { get; private set; }

    public double SlopeB { get; private set; }

    public FilterResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            var data = parameters.Data;

            Id = (parameters.Address - new MemoryMap.InputEqStructAddresses().AbsoluteAddress) / MemoryMap.DSP4MemoryMap.InputEqFilterSize;
            // Bit 1 of the flags word is the enable and bit 0 the active state.
            var flags = BitConverter.ToInt16(data, 0);
            Enable = flags == 2 || flags == 3;
            IsActive = flags == 1 || flags == 3;
            var type = (uint)BitConverter.ToInt16(data, 2);
            // The peaking code 501 keeps its full value; other codes keep the low byte and move the
            // word's sign bit to bit 16. The top bit is always set.
            Type = type == 501 ? 0x80000000 + type : (type & 255) | ((type & 0x8000) << 1) | 0x80000000;
            Layer = BitConverter.ToInt32(data, 4);
            FrequencyA = BitConverter.ToSingle(data, 8);
            GainA = BitConverter.ToSingle(data, 12);
            SlopeA = BitConverter.ToSingle(data, 16);
            FrequencyB = BitConverter.ToSingle(data, 20);
            GainB = BitConverter.ToSingle(data, 24);
            SlopeB = BitConverter.ToSingle(data, 28);

            return true;
        }

        return false;
    }
}
