/*
 * Decodes a channel delay read reply. The channel and preset come from the parameter address
 * through GetDspChannelIdentifier and GetPresetNumber, and the delay is one four-byte float at the
 * start of Data, widened to double.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel;

public class ChannelDelayResponse : BaseIncomingMessage
{
    public PresetNumberEnum Preset { get; private set; }

    public DSPChannelIdentifier Channel { get; private set; }

    public double Value { get; private set; }

    public ChannelDelayResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    /// <summary>
    /// Leaves Preset, Channel and Value untouched and returns false when the base decode fails.
    /// </summary>
    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Channel = GetDspChannelIdentifier(parameters.Address);
            Preset = GetPresetNumber(parameters.Address);

            Value = BitConverter.ToSingle(parameters.Data, 0);

            return true;
        }

        return false;
    }
}
