/*
 * Reads the name of a chosen preset slot, with a 3.5 s timeout. The constructor resolves the
 * slot's base address once. The single read then targets the name field inside that slot's preset
 * header.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common;
using System;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetCurrentPresetNameRequest : BaseOutgoingMessage
    {
        uint _address;

        public GetCurrentPresetNameRequest(string destinationID, int tag32, uint moduleAddress, byte presetNo)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) 
        {
            // Resolved once here and kept in _address, so the read below reuses it each time the
            // iterator runs.
            _address = Addresses.GetPresetAddressByNumber(presetNo);
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // PresetHeader.OFFSET_NAME is added to the value Address.Compute returns, not to the
            // offset passed into it.
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, _address) + PresetHeader.OFFSET_NAME, PresetHeader.LENGTH_NAME);
        }

        public override TimeSpan Timeout => TimeSpan.FromMilliseconds(3500);
    }
}
