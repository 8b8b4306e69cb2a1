/*
 * Decodes a channel gain read reply, taking the channel and preset from the parameter address and
 * the gain from two floats in Data.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel;

public class ChannelGainResponse : BaseIncomingMessage
{
    public PresetNumberEnum Preset { get; private set; }

    public DSPChannelIdentifier Channel { get; private set; }

    public double Value { get; private set; }

    public ChannelGainResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Channel = GetDspChannelIdentifier(parameters.Address);
            Preset = GetPresetNumber(parameters.Address);

            //2 float first is dspgain which already accounts for all settings, and immediately useable without the internal gain. second value is the hardwaregain.
            Value = BitConverter.ToSingle(parameters.Data, 0) * BitConverter.ToSingle(parameters.Data, 4);

            return true;
        }

        return false;
    }
}
