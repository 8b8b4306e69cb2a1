/*
 * Asks the module for a CRC over 11870 bytes at offset 53248, which is the address
 * `CRCPresetRequest` falls back to, with a 5 second timeout.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class CRCPresetAuxRequest : BaseOutgoingMessage
    {
        public CRCPresetAuxRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, 6)
        {
        }

        public override TimeSpan Timeout => TimeSpan.FromSeconds(5.0);

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadCRCParametersCollection(Address.Compute(ModuleId, 53248u), 11870);
        }
    }
}
