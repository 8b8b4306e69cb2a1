/*
 * An outgoing read request for the single active-fault address block; the tag is passed to the
 * base unchanged.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read
{
    public class GetActiveFaultRequest : BaseOutgoingMessage
    {
        public GetActiveFaultRequest(int tag32)
            : base(tag32, new RCPAdvReadParametersCollection(new ActiveFaultAddresses()))
        {
        }
    }
}
