using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4.ParameterClasses;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.CRC;

/// <summary>
/// Reads the checksum the device computed over the system parameters of a preset block.
/// </summary>
public class SystemParametersCrcResponse : BaseIncomingMessage, ICrc
{
    public ushort Crc { get; set; }

    public SystemParametersCrcResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadCRCParametersCollection)Collections[0];
            Crc = parameters.CRC;
            return true;
        }

        return false;
    }
}
