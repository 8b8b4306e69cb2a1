/*
 * Immutable operation that pairs a DSP channel with a 16-bit CRC. Both values are set once in the
 * constructor and exposed read-only.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.InputEqualizer
{
    public class UpdateCRC : Operation
    {
        private readonly ushort m_CRC;
        public ushort CRC { get { return m_CRC; } }

        private readonly DSPChannelIdentifier m_Channel;
        public DSPChannelIdentifier Channel { get { return m_Channel; } }

        public UpdateCRC(DSPChannelIdentifier channel, ushort crc)
        {
            m_CRC = crc;
            m_Channel = channel;
        }
    }
}
