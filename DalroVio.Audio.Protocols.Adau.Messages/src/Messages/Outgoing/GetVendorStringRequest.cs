/*
 * Reads only the vendor string of a module, VENDOR_STRING_LENGTH from VENDOR_STRING. It uses the
 * same short 200 ms timeout as GetDiscoveryInfoRequest but does not implement
 * IRequireTimeoutDiscoveryRequest.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Network.Messages;
using System;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetVendorStringRequest : BaseOutgoingMessage
    {
        public override TimeSpan Timeout => TimeSpan.FromMilliseconds(200);
        public GetVendorStringRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.VENDOR_STRING), Addresses.VENDOR_STRING_LENGTH);
        }
    }
}
