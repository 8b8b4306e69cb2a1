/*
 * Writes one byte to a module's CmdPowerSupplyControl.OFFSET, the byte coming from the PowerOn
 * flag. The flag is set on the instance after construction and read only when the collections are
 * built.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Extensions;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    /// <summary>
    /// Represents a request to set CMD_POWER_SUPPLY_CONTROL.
    /// </summary>
    public class SetCmdPowerSupplyControlRequest : BaseOutgoingMessage
    {
        #region Properties
        /// <summary>
        /// Read only when GetParameterCollections is enumerated, so it must be assigned before
        /// then; if it is left unset, the default false is converted and sent.
        /// </summary>
        public bool PowerOn { get; set; }
        #endregion

        #region Constructors
        public SetCmdPowerSupplyControlRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }
        #endregion

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // ToByte is an extension from DalroVio.Extensions, and its result is wrapped in a
            // one-byte array.
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, CmdPowerSupplyControl.OFFSET), new byte[] { PowerOn.ToByte() });
        }
        #endregion
    }
}
