using System;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.LitemodSoa;

/// <summary>
/// Reads whether the Litemod SOA protection is on (a 32-bit flag).
/// </summary>
public class EnableLitemodSoaResponse : BaseIncomingMessage
{
    public bool Enable { get; private set; }

    public EnableLitemodSoaResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Enable = BitConverter.ToInt32(parameters.Data, 0) != 0;
            return true;
        }

        return false;
    }
}
