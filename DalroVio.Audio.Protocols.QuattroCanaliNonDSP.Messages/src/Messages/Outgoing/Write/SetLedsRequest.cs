/*
 * An outgoing write that sets the LEDs by storing one byte: 0x49 for on and 0x00 for off.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class SetLedsRequest : BaseOutgoingMessage
    {
        public bool OnOff { get; private set; }

        public SetLedsRequest(int tag32, bool onoff)
            : base(tag32, new RCPAdvWriteParametersCollection(new LedsAddress(), onoff ?
            new byte[]
            {
                Convert.ToByte("49", 16)
            } :
            new byte[]
            {
                Convert.ToByte("00", 16)
            }))
        {
            // This records the flag only; the byte to send was already chosen in the base call.
            this.OnOff = onoff;
        }
    }
}
