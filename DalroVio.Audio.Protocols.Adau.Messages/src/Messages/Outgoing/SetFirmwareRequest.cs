/*
 * Writes one chunk of firmware to FIRMWARE_BASE_ADDRESS plus Offset in the module. The caller sets
 * Offset and FirmwarePartialData after construction, so one class serves every chunk position.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetFirmwareRequest : BaseOutgoingMessage
    {
        #region Constructors
        public SetFirmwareRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }
        #endregion

        #region Properties

        /// <summary>
        /// Both properties are read only when the iterator runs, so they must be set before then.
        /// Example: an Offset of 0x400 writes the chunk at FIRMWARE_BASE_ADDRESS + 0x400.
        /// </summary>
        public uint Offset { get; set; }
        public byte[] FirmwarePartialData { get; set; }
        #endregion

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.FIRMWARE_BASE_ADDRESS + Offset), FirmwarePartialData);
        }
        #endregion
    }
}
