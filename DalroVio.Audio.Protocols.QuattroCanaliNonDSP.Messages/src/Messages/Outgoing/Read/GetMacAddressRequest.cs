/*
 * An outgoing read request for the MAC address block; the tag is passed to the base unchanged.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read
{
    public class GetMacAddressRequest : BaseOutgoingMessage
    {
        public GetMacAddressRequest(int tag32)
            : base(tag32, new RCPAdvReadParametersCollection(new MacAddrAddresses()))
        {
        }
    }
}
