/*
 * Decodes a settings read reply; only the power LED flag is read, from the first byte of Data.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.ParameterClasses;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;

public class SettingsResponse : BaseIncomingMessage, ISettingsParameters
{
    public bool PowerLedOn { get; set; }

    public SettingsResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            // BitConverter.ToBoolean treats any nonzero byte as true, so 0x01 and 0xFF both turn
            // the LED flag on.
            PowerLedOn = BitConverter.ToBoolean(parameters.Data, 0);
            return true;
        }

        return false;
    }
}
