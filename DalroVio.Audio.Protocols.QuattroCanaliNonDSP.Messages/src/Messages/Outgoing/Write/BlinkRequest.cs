/*
 * An outgoing write that stores the single byte 0x3C at the blink address block.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class BlinkRequest : BaseOutgoingMessage
    {
        public BlinkRequest(int tag32)
            : base(tag32, new RCPAdvWriteParametersCollection(new BlinkAddresses(), new byte[]
            {
                Convert.ToByte("3C", 16),
            }))
        {

        }
    }
}
