using System;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input;

/// <summary>
/// Reads the input gain; it carries no channel.
/// </summary>
public class GainResponse : BaseIncomingMessage
{
    public double Gain { get; private set; }

    public GainResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Gain = BitConverter.ToSingle(parameters.Data, 0);
            return true;
        }

        return false;
    }
}
