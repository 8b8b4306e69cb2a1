/*
 * Builds an IR-protocol request that reads the module's current preset id. It makes a single read
 * of PRESET_ID_LENGTH starting at the PRESET_ID address of the module given to the constructor.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetCurrentPresetIdRequest : BaseOutgoingMessage
    {
        public GetCurrentPresetIdRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // The read collection is created only when this iterator is enumerated, not when the
            // request is constructed.
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, Addresses.PRESET_ID), Addresses.PRESET_ID_LENGTH);
        }
    }
}
