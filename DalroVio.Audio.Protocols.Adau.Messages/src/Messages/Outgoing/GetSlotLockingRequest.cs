/*
 * Reads the slot locking block, SlotLockingInfo.LENGTH from SlotLockingInfo.OFFSET, through
 * ModuleBroadcastAddress. SetSlotLockingRequest writes a five-byte record to this same place.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetSlotLockingRequest : BaseOutgoingMessage
    {
        /// <summary>
        /// The module address given to the base is 0; the read address comes from
        /// ModuleBroadcastAddress instead.
        /// </summary>
        public GetSlotLockingRequest(string destinationID, int tag32)
            : base(destinationID, tag32, 0, ProtocolVersions.IR) { }

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadParametersCollection(Address.Compute(ModuleBroadcastAddress, SlotLockingInfo.OFFSET), SlotLockingInfo.LENGTH);
        }
        #endregion
    }
}
