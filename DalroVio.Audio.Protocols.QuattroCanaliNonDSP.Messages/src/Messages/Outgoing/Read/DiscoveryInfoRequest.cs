/*
 * Builds one outgoing read that asks for five memory blocks in a single message: the discovery
 * string, serial number, hardware model, firmware info and model string.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read
{
    public class DiscoveryInfoRequest : BaseOutgoingMessage
    {
        public DiscoveryInfoRequest(int tag32)
            : base(tag32, CreateCollections())
        {
            // MaxRetries is set to zero for this request.
            this.MaxRetries = 0;
        }

        private static BaseRCPAdvParametersCollection[] CreateCollections()
        {
            return new BaseRCPAdvParametersCollection[]
            {
                new RCPAdvReadParametersCollection(new DiscoveryStringAddresses()),
                new RCPAdvReadParametersCollection(new SerialNumberAddresses()),
                new RCPAdvReadParametersCollection(new HardwareModelAddresses()),
                new RCPAdvReadParametersCollection(new FirmwareInfoAddresses()),
                new RCPAdvReadParametersCollection(new ModelStringAddresses()),
            };
        }
    }
}
