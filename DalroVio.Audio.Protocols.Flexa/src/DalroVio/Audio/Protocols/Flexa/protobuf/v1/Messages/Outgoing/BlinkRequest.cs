using DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing;

namespace DalroVio.Audio.Protocols.Flexa.protobuf.v1.Messages.Outgoing
{
    /// <summary>
    /// Device-management request that starts or stops the device's identification blink; the
    /// handler fills Content with the blink or blink-off action.
    /// </summary>
    public class BlinkRequest : OutgoingRequest
    {
        public BlinkRequest(string destinationID, int tag32)
            : base(destinationID, tag32)
        {
        }
    }
}
