/*
 * Represents the reply to a write-firmware command; it carries no payload fields, so its success
 * depends only on the base decode.
 */
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;

public class WriteFirmwareCommandResponse : BaseIncomingMessage
{
    public WriteFirmwareCommandResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            return true;
        }

        return false;
    }
}
