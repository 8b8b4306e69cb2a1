/*
 * Wraps a read reply carrying the user memory area and exposes the first collection's Data bytes
 * as UserMemoryArea without parsing them.
 */
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;

internal class PresetListResponse : BaseIncomingMessage
{
    public byte[] UserMemoryArea { get; set; }

    public PresetListResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count) { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            // UserMemoryArea stays null when the base decode fails.
            var parameters = (RCPReadParametersCollection)Collections[0];
            UserMemoryArea = parameters.Data;
            return true;
        }

        return false;
    }
}
