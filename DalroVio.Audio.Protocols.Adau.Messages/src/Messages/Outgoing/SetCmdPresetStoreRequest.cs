/*
 * Triggers the preset store command by writing a single zero byte (new byte[1]) to a module's
 * CMD_PRESET_STORE address, using the base default timeout.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetCmdPresetStoreRequest : BaseOutgoingMessage
    {
        public SetCmdPresetStoreRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.CMD_PRESET_STORE), new byte[1]);
        }
    }
}
