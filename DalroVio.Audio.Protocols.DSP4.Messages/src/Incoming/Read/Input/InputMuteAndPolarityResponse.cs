using System;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input;

/// <summary>
/// Reads the input mute and polarity, one flag byte each.
/// </summary>
public class InputMuteAndPolarityResponse : BaseIncomingMessage
{
    public bool Mute { get; private set; }

    public bool Polarity { get; private set; }

    public InputMuteAndPolarityResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            Mute = parameters.Data[0] != 0;
            Polarity = parameters.Data[1] != 0;
            return true;
        }

        return false;
    }
}
