/*
 * An outgoing write of one byte to the store-operating-parameters address block.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

using System;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    /// <summary>
    /// Has no other state; the tag goes to the base unchanged. The byte is parsed from hex text at
    /// construction.
    /// </summary>
    public class StoreOperatingParametersRequest : BaseOutgoingMessage
    {
        /// <summary>
        /// Writes 0x5A to aldalia operating parameters.
        /// </summary>
        public StoreOperatingParametersRequest(int tag32)
            : base(tag32, new RCPAdvWriteParametersCollection(new StoreOperatingParametersAddresses(), new byte[]
            {
                Convert.ToByte("5A", 16)
            }))
        {
        }
    }
}
