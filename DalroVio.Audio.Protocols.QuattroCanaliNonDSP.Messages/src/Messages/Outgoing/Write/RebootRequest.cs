/*
 * An outgoing write that stores the single byte 0x5A at the reboot address block.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class RebootRequest : BaseOutgoingMessage
    {
        public RebootRequest(int tag32)
            : base(tag32, new RCPAdvWriteParametersCollection(new RebootAddresses(), new byte[]
            {
                Convert.ToByte("5A", 16)
            }))
        {
        }
    }
}
