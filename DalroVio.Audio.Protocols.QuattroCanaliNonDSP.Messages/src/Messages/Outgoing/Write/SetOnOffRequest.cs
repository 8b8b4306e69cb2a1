/*
 * An outgoing write of the on/off flag; BitConverter turns the bool into the single byte 0x01 or
 * 0x00.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class SetOnOffRequest : BaseOutgoingMessage
    {
        public bool OnOff { get; private set; }

        public SetOnOffRequest(int tag32, bool onoff)
            : base(tag32, new RCPAdvWriteParametersCollection(new OnOffAddress(), BitConverter.GetBytes(onoff)))
        {
            this.OnOff = onoff;
        }
    }
}
