/*
 * An outgoing write of one byte to the store-RC-parameters address block.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;


namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    /// <summary>
    /// Has no other state; the tag goes to the base unchanged.
    /// </summary>
    public class StoreRCParametersRequest : BaseOutgoingMessage
    {
        /// <summary>
        /// Writes 0x5A to aldalia RC parameters.
        /// </summary>
        public StoreRCParametersRequest(int tag32)
            : base(tag32, new RCPAdvWriteParametersCollection(new StoreRCParametersAddresses(), new byte[]
            {
                0x5A,
            }))
        {
        }
    }
}
