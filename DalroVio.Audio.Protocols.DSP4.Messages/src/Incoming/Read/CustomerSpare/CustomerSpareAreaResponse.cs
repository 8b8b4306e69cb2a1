using System;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.CustomerSpare;

/// <summary>
/// Reads the customer spare area as raw bytes.
/// </summary>
public class CustomerSpareAreaResponse : BaseIncomingMessage
{
    public byte[] Data { get; private set; }

    public CustomerSpareAreaResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Data = parameters.Data;
            return true;
        }

        return false;
    }
}
