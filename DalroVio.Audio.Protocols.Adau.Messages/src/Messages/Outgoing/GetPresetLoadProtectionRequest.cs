/*
 * Reads a block of length 16 at offset 0x100 of the module. SetPresetLoadProtectionRequest writes
 * its buffer to this same offset, so the two classes read and write one location.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetPresetLoadProtectionRequest : BaseOutgoingMessage
    {
        public GetPresetLoadProtectionRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, 0x100u), 16);
        }
    }
}
