using System;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.LitemodSoa;

/// <summary>
/// Reads the Litemod SOA current limiter threshold.
/// </summary>
public class CurrentLimitThLitemodSoaResponse : BaseIncomingMessage
{
    public float Value { get; private set; }

    public CurrentLimitThLitemodSoaResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Value = BitConverter.ToSingle(parameters.Data, 0);
            return true;
        }

        return false;
    }
}
