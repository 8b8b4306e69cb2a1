/*
 * Decodes a pre-output EQ delay read reply into a delay taken as a single float from the first
 * four bytes of Data.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output;

public class PreOutEqDelayResponse : BaseIncomingMessage
{
    public PresetNumberEnum Preset { get; private set; }

    public double Delay { get; private set; }

    public PreOutEqDelayResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            // Preset is fixed to U0 here instead of being read from the parameter address, so it
            // is the same for every reply.
            Preset = PresetNumberEnum.U0;

            Delay = BitConverter.ToSingle(parameters.Data, 0);

            return true;
        }

        return false;
    }
}
