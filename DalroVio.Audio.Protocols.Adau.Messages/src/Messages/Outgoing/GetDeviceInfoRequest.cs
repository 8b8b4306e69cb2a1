/*
 * Requests a module's identity as three reads in one IR message: the name, the vendor string and
 * the discovery string. Each read has its own fixed length from Addresses.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetDeviceInfoRequest : BaseOutgoingMessage
    {
        public GetDeviceInfoRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // The yield order sets the order of the three read collections: name first, then
            // vendor string, then discovery string.
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.NAME), Addresses.NAME_LENGTH);
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.VENDOR_STRING), Addresses.VENDOR_STRING_LENGTH);
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.DISCOVERY_STRING), Addresses.DISCOVERY_STRING_LENGTH);
        }
    }
}
