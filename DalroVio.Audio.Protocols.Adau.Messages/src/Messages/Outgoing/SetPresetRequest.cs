/*
 * Writes one chunk of preset data to a caller-given preset base address plus an offset, with a 30
 * s timeout. The base is fixed at construction, while Offset and PresetPartialData are set
 * afterwards and read only when the collections are built.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetPresetRequest : BaseOutgoingMessage
    {
        #region Constructors
        public SetPresetRequest(string destinationID, int tag32, uint moduleAddress, uint presetAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            PresetAddress = presetAddress;
        }
        #endregion

        #region Properties

        /// <summary>
        /// A raw address supplied by the caller, unlike GetPresetDataRequest, which maps a preset
        /// number to PRESET_0 through PRESET_3.
        /// </summary>
        public readonly uint PresetAddress;

        public uint Offset { get; set; }
        public byte[] PresetPartialData { get; set; }
        public override TimeSpan Timeout => TimeSpan.FromSeconds(30);
        #endregion

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // Example: a base of PRESET_1 with Offset 0x80 writes the chunk at PRESET_1 + 0x80
            // inside the module.
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, PresetAddress + Offset), PresetPartialData);
        }
        #endregion
    }
}
