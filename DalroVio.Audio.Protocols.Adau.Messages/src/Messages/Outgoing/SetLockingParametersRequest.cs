using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    /// <summary>
    /// Writes the locking data (code, version and flags) into the preset being stored: the aux
    /// preset area, at the same offset GetLockingParametersRequest reads back from a preset slot.
    /// </summary>
    public class SetLockingParametersRequest : BaseOutgoingMessage
    {
        private readonly byte[] m_LockingData;

        /// <param name="destinationID">The endpoint ID the packet is sent to</param>
        /// <param name="tag32">A 32-bits value used to recognize the sender</param>
        /// <param name="moduleAddress">The address of the destination module</param>
        /// <param name="lockingData">The locking bytes, as LockingData.Data holds them</param>
        public SetLockingParametersRequest(string destinationID, int tag32, uint moduleAddress, byte[] lockingData)
        : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            this.m_LockingData = lockingData;
        }

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.PresetAuxADDR + LockingData.OFFSET_VERSION), m_LockingData);
        }
        #endregion
    }
}
