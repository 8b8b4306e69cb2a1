/*
 * Triggers the firmware write command by writing one zero byte to a module's
 * CMD_SCRIVI_FIRMWARE_OFFSET address. The message carries nothing else; SetFirmwareRequest is the
 * class here that writes firmware bytes, at FIRMWARE_BASE_ADDRESS plus an offset.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetCmdScriviFirmwareRequest : BaseOutgoingMessage
    {
        #region Constructors
        public SetCmdScriviFirmwareRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }
        #endregion

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.CMD_SCRIVI_FIRMWARE_OFFSET), new byte[1]);
        }
        #endregion
    }
}
