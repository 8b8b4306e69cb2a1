/*
 * Reads the meter values as a block of length 8 at the start of a module's PARAMETER area, using
 * the base default timeout.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetVUMeterRequest : BaseOutgoingMessage
    {
        public GetVUMeterRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // GetDeviceStatusRequest reads 28 from this same address, so its read covers this
            // range.
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.PARAMETER), 8);
        }
    }
}
