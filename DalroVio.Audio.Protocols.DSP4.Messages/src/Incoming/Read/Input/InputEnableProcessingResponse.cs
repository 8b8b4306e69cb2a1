using System;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input;

/// <summary>
/// Reads the input processing block of a preset: one enable byte per input, the first being the processing enable.
/// </summary>
public class InputEnableProcessingResponse : BaseIncomingMessage
{
    public bool IsEnabled { get; private set; }

    public byte[] InputEnableProcessing { get; private set; }

    public byte IoType { get; private set; }

    public InputEnableProcessingResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            var parameters = (RCPReadParametersCollection)Collections[0];
            InputEnableProcessing = parameters.Data;
            IsEnabled = parameters.Data[0] == 1;
            // The last byte of the block tells the kind of input the flags belong to.
            IoType = parameters.Data[parameters.Data.Length - 1];
            return true;
        }

        return false;
    }
}
