/*
 * Writes a caller-supplied buffer to offset 0x100 of a module. GetPresetLoadProtectionRequest
 * reads this location with a length of 16.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetPresetLoadProtectionRequest : BaseOutgoingMessage
    {
        private readonly byte[] _presetLoadProtection;
        public SetPresetLoadProtectionRequest(string destinationID, int tag32, uint moduleAddress, byte[] presetLoadProtection)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            _presetLoadProtection = presetLoadProtection;
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // The buffer is sent at whatever length the caller gives.
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, 0x100u), _presetLoadProtection);
        }
    }
}
