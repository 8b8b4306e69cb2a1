/*
 * A handleable entry that also records whether its data came over UDP and can carry an Envelope.
 */
using DalroVio.Network;
using Flexa.Protocol;

namespace DalroVio.Audio.Protocols.Flexa
{
    public class FlexaHandleableEntry:HandleableEntry
    {
        public bool IsUdp { get; private set; }
        /// <summary>
        /// The constructor never sets this, so it is null until assigned.
        /// </summary>
        public Envelope Envelope { get; set; }

        public FlexaHandleableEntry(IProtocolHandler handler, byte[] data, int offset, int count, bool isUdp):base(handler, data, offset, count)
        {
            IsUdp = isUdp;
        }
    }
}
