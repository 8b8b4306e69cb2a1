/*
 * Pairs a channel with a 16-bit CRC value for its custom filter taps, wrapped as an operation
 * whose two values are fixed at construction.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.CustomFilter
{
    public class UpdateCustomFilterTapsCRC : Operation
    {
        private readonly ushort m_CRC;
        private readonly DSPChannelIdentifier m_Channel;

        public ushort CRC
        {
            get
            {
                return m_CRC;
            }
        }

        public DSPChannelIdentifier Channel
        {
            get
            {
                return m_Channel;
            }
        }

        /// <summary>
        /// The CRC is stored as given, and no check against any taps is made here.
        /// </summary>
        public UpdateCustomFilterTapsCRC(DSPChannelIdentifier channel, ushort crc)
            : base()
        {
            m_Channel = channel;
            m_CRC = crc;
        }
    }
}
