/*
 * Wraps a read reply carrying a user-area preset header and exposes the first collection's Data
 * bytes as Header, unparsed.
 */
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;

internal class UserAreaPresetHeaderResponse : BaseIncomingMessage
{
    public byte[] Header { get; set; }

    public UserAreaPresetHeaderResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
    { }

    protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
    {
        if (base.DecodePayload(buffer, offset, count, out decodedCount))
        {
            // The cast throws if the first collection is not an RCPReadParametersCollection, and
            // Header stays null when the base decode fails.
            var parameters = (RCPReadParametersCollection)Collections[0];
            Header = parameters.Data;
            return true;
        }

        return false;
    }
}
