/*
 * An outgoing read of the firmware info address block.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read
{
    public class GetFirmwareInfoRequest : BaseOutgoingMessage
    {
        public GetFirmwareInfoRequest(int tag32)
            : base(tag32, new RCPAdvReadParametersCollection(new FirmwareInfoAddresses()))
        {
            // MaxRetries is set to zero for this request.
            this.MaxRetries = 0;
        }
    }
}
