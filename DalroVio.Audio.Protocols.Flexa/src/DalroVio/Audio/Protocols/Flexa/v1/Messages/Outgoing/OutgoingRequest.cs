/*
 * Plain outgoing request whose envelope is assigned later by the caller, with priority 6 by
 * default.
 */
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing
{
    public class OutgoingRequest : BaseOutgoingMessage
    {

        public OutgoingRequest(string destinationID, int tag32, int priority = 6)
            : base(destinationID, tag32, priority)
        {
        }
    }
}
