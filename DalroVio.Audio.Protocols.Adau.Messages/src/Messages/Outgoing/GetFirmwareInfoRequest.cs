/*
 * Reads the firmware info block of a module, FIRMWARE_INFO_OFFSET_LENGTH from
 * FIRMWARE_INFO_OFFSET, with the base default timeout. SetFirmwareInfoRequest writes to this same
 * address.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    /// <summary>
    /// Represents a request to retrieve firmware info.
    /// </summary>
    public class GetFirmwareInfoRequest : BaseOutgoingMessage
    {
        public GetFirmwareInfoRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // GetDiscoveryInfoRequest reads this same range as the third of its four parts.
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.FIRMWARE_INFO_OFFSET),
                                                         Addresses.FIRMWARE_INFO_OFFSET_LENGTH);
        }
    }
}
