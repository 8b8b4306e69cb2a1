/*
 * An outgoing write of one channel's mute flag; BitConverter turns the bool into the single byte
 * 0x01 or 0x00.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class SetMuteRequest : BaseOutgoingMessage
    {
        public bool Mute { get; private set; }

        public SetMuteRequest(int tag32, bool mute, int channel)
            : base(tag32, new RCPAdvWriteParametersCollection(new MuteAddresses(channel), BitConverter.GetBytes(mute)))
        {
            this.Mute = mute;
        }
    }
}
