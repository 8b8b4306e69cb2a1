/*
 * Builds a five-byte slot locking record and writes it to SlotLockingInfo.OFFSET through
 * ModuleBroadcastAddress, the block GetSlotLockingRequest reads. The record is filled in the
 * constructor, so nothing is computed at enumeration.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetSlotLockingRequest : BaseOutgoingMessage
    {
        #region Properties

        public byte[] Data { get; private set; }
        #endregion

        #region // Constructors
        public SetSlotLockingRequest(string destinationID, int tag32, byte version, string password, ushort lockingInfo)
            : base(destinationID, tag32, 0, ProtocolVersions.IR)
        {
            // Layout: byte 0 is the version, bytes 1 and 2 hold the code that
            // Common.Utilities.ExtractCodeFromPassword derives from the password, and bytes 3 and
            // 4 hold lockingInfo.
            Data = new byte[5];

            Data[0] = version;

            ushort codeFromPassword = Common.Utilities.ExtractCodeFromPassword(password);
            // BitConverter follows the host byte order; on a little-endian host, a code of 0x1234
            // gives Data[1]=0x34 and Data[2]=0x12.
            Data[1] = BitConverter.GetBytes(codeFromPassword)[0];
            Data[2] = BitConverter.GetBytes(codeFromPassword)[1];

            // Split the same way as the code; on a little-endian host, lockingInfo 0x0102 gives
            // Data[3]=0x02 and Data[4]=0x01.
            Data[3] = BitConverter.GetBytes(lockingInfo)[0];
            Data[4] = BitConverter.GetBytes(lockingInfo)[1];
        }
        #endregion

        #region // Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleBroadcastAddress, SlotLockingInfo.OFFSET), Data);
        }
        #endregion
    }
}
