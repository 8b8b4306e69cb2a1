using System;
using DalroVio.Audio.Common;
using MemoryMap = DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Group;

/// <summary>
/// Reads one 0x200-byte portion of the group filter area: sixteen 32-byte filters, each laid out
/// as the single group filter reply reads it. The portion comes from the block address.
/// </summary>
public class GroupFiltersResponse : BaseIncomingMessage
{
    private const int FILTER_SIZE = 0x20;

    public uint Portion { get; private set; }

    public bool[] Enable { get; private set; }

    public uint[] Id { get; private set; }

    public bool[] IsActive { get; private set; }

    public uint[] Type { get; private set; }

    public int[] Layer { get; private set; }

    public double[] FrequencyA { get; private set; }

    public double[] FrequencyB { get; private set; }

    public double[] GainA { get; private set; }

    public double[] GainB { get; private set; }

    public double[] SlopeA { get; private set; }

    public double[] SlopeB { get; private set; }

    public GroupFiltersResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            var data = parameters.Data;
            var first = new MemoryMap.GroupFiltersPortionAddress(0).AbsoluteAddress;
            Portion = (parameters.Address - first) / 0x200;

            int filters = data.Length / FILTER_SIZE;
            Enable = new bool[filters];
            Id = new uint[filters];
            IsActive = new bool[filters];
            Type = new uint[filters];
            Layer = new int[filters];
            FrequencyA = new double[filters];
            FrequencyB = new double[filters];
            GainA = new double[filters];
            GainB = new double[filters];
            SlopeA = new double[filters];
            SlopeB = new double[filters];

            var inputEqStart = new MemoryMap.InputEqStructAddresses().AbsoluteAddress;
            for (int i = 0; i < filters; i++)
            {
                int at = i * FILTER_SIZE;
                Id[i] = (parameters.Address + (uint)at - inputEqStart) / MemoryMap.DSP4MemoryMap.InputEqFilterSize;
                // Bit 1 of the flags word is the enable and bit 0 the active state.
                var flags = BitConverter.ToInt16(data, at);
                Enable[i] = flags == 2 || flags == 3;
                IsActive[i] = flags == 1 || flags == 3;
                var type = (uint)BitConverter.ToInt16(data, at + 2);
                Type[i] = type == 501 ? 0x80000000 + type : (type & 255) | ((type & 0x8000) << 1) | 0x80000000;
                Layer[i] = BitConverter.ToInt32(data, at + 4);
                FrequencyA[i] = BitConverter.ToSingle(data, at + 8);
                GainA[i] = BitConverter.ToSingle(data, at + 12);
                SlopeA[i] = BitConverter.ToSingle(data, at + 16);
                FrequencyB[i] = BitConverter.ToSingle(data, at + 20);
                GainB[i] = BitConverter.ToSingle(data, at + 24);
                SlopeB[i] = BitConverter.ToSingle(data, at + 28);
            }

            return true;
        }

        return false;
    }
}
