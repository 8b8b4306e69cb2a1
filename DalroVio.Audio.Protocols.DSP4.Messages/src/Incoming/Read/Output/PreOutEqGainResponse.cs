/*
 * Decodes a pre-output EQ gain read reply. The preset is derived from the parameter address, and
 * the gain is read as one float from the first four bytes of Data.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output;

public class PreOutEqGainResponse : BaseIncomingMessage
{
    public PresetNumberEnum Preset { get; private set; }

    public double Gain { get; private set; }

    public PreOutEqGainResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Preset = GetPresetNumber(parameters.Address);

            // The float is passed through with no scaling or unit conversion.
            Gain = BitConverter.ToSingle(parameters.Data, 0);

            return true;
        }

        return false;
    }
}
