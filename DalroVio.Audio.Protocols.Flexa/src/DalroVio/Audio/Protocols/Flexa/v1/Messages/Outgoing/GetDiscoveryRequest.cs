/*
 * Builds a GetDiscovery special-action request with priority 6 that also serves as a heartbeat
 * message.
 */
using Flexa.Protocol;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing
{
    public class GetDiscoveryRequest : BaseOutgoingMessage, IExecuteHeartbeat
    {
        public GetDiscoveryRequest(string destinationID, int tag32)
            : base(destinationID, tag32, 6)
        {
            Content = new Envelope()
            {
                payload = new Payload()
                {
                    type = Payload.Type.Specialaction,
                    specialAction = new global::Flexa.Protocol.SpecialAction()
                    {
                        type = global::Flexa.Protocol.SpecialAction.Type.GetDiscovery
                    }
                },
                tag = (uint)tag32
            };
        }
    }
}
