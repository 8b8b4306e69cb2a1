/*
 * An outgoing read request for the remote-controller call address block; the tag is passed to the
 * base unchanged.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read
{
    public class GetCallStatusRequest : BaseOutgoingMessage
    {
        public GetCallStatusRequest(int tag32)
            : base(tag32, new RCPAdvReadParametersCollection(new RemoteControllerCallAddresses()))
        {
        }
    }
}
