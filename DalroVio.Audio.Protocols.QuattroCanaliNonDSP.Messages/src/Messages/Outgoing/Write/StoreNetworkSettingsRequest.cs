/*
 * An outgoing write of one byte to the store-network-settings address block.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    /// <summary>
    /// Has no other state; the tag goes to the base unchanged.
    /// </summary>
    public class StoreNetworkSettingsRequest : BaseOutgoingMessage
    {
        /// <summary>
        /// Writes 0xA5 to aldalia network settings.
        /// </summary>
        public StoreNetworkSettingsRequest(int tag32)
            : base(tag32, new RCPAdvWriteParametersCollection(new StoreNetworkSettingsAddresses(), new byte[]
            {
                Convert.ToByte("A5", 16)
            }))
        {
        }
    }
}
