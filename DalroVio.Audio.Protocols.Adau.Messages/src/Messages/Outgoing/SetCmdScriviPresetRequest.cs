/*
 * Issues the preset write command by sending a two-byte buffer to CMD_SCRIVI_PRESET: the preset
 * number followed by the Direction value. Both values are fixed in the constructor, and the
 * request waits up to 8 s.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetCmdScriviPresetRequest: BaseOutgoingMessage
    {
        #region Constructors
        public SetCmdScriviPresetRequest(string destinationID, int tag32, uint moduleAddress, byte presetNo, Direction direction)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            PresetNo = presetNo;
            Direction = direction;
        }
        #endregion

        #region Properties
        public Direction Direction { get; private set; }
        public byte PresetNo { get; private set; }
        #endregion

        #region Protocol overrides
        /// <summary>
        /// 8 s, longer than the 5 s of SetCmdCambiaPresetRequest.
        /// </summary>
        public override TimeSpan Timeout => TimeSpan.FromSeconds(8);
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // The byte order is fixed: index 0 is the preset number and index 1 is the Direction
            // cast to byte. Example: preset 2 with a Direction whose value is 1 sends {0x02,
            // 0x01}.
            var buffer = new byte[] { PresetNo, (byte)Direction };
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.CMD_SCRIVI_PRESET), buffer);
        }
        #endregion
    }
}
