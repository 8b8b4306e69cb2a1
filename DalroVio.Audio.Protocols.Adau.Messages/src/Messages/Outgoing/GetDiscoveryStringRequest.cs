/*
 * Reads only the discovery string of a module, DISCOVERY_STRING_LENGTH from the DISCOVERY_STRING
 * address, with the base class timeout. GetDiscoveryInfoRequest reads the same range as its first
 * part.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetDiscoveryStringRequest : BaseOutgoingMessage
    {
        public GetDiscoveryStringRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.DISCOVERY_STRING), Addresses.DISCOVERY_STRING_LENGTH);
        }
    }
}
