using System;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Debug;

/// <summary>
/// Reads the device's debug area: the raw bytes of its answer to the last debug command.
/// </summary>
public class DebugCommandResponse : BaseIncomingMessage
{
    public byte[] Data { get; private set; }

    public DebugCommandResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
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
