/*
 * Builds a Readings request of type Heartbeat with priority 6, marked as a heartbeat message.
 */
using Flexa.Protocol;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing
{
    public class KeepaliveRequest : BaseOutgoingMessage, IExecuteHeartbeat
    {
        public KeepaliveRequest(string destinationID, int tag32)
            : base(destinationID, tag32, 6)
        {
            Content = new Envelope()
            {
                payload = new Payload()
                {
                    type = Payload.Type.Readings,
                    readings = new global::Flexa.Protocol.Readings()
                    {
                        type = global::Flexa.Protocol.Readings.Type.Heartbeat
                    }
                },
                tag = (uint)tag32
            };
        }
    }
}
