using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    /// <summary>
    /// Reads the locking data stored inside one preset slot.
    /// </summary>
    public class GetLockingParametersRequest : BaseOutgoingMessage
    {
        private readonly uint m_PresetStartAddress;

        /// <param name="destinationID">The endpoint ID the packet is sent to</param>
        /// <param name="tag32">A 32-bits value used to recognize the sender</param>
        /// <param name="moduleAddress">The address of the destination module</param>
        /// <param name="presetNo">The preset number</param>
        public GetLockingParametersRequest(string destinationID, int tag32, uint moduleAddress, byte presetNo)
        : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            this.m_PresetStartAddress = Addresses.GetPresetAddressByNumber(presetNo);
        }

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // The length is taken from entry 1 of LockingData.VersionLength and narrowed to
            // ushort, so that entry has to fit within 16 bits.
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, m_PresetStartAddress + LockingData.OFFSET_VERSION), (ushort)LockingData.VersionLength[1]);
        }
        #endregion
    }
}
