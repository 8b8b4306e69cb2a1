/*
 * Carries a 16-bit CRC for one filter, named by a numeric id, on one DSP channel, as an operation
 * fixed at construction.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.InputEqualizer
{
    public class UpdateFilterCRC : Operation
    {
        private readonly ushort m_CRC;
        private readonly DSPChannelIdentifier m_Channel;
        private readonly uint m_FilterId;
        public uint FilterId { get { return m_FilterId; } }

        public DSPChannelIdentifier Channel
        {
            get
            {
                return m_Channel;
            }
        }

        public ushort CRC
        {
            get
            {
                return m_CRC;
            }
        }

        /// <summary>
        /// All three values are stored unchecked. The filter id can be any uint and is not matched
        /// against existing filters here.
        /// </summary>
        public UpdateFilterCRC(DSPChannelIdentifier channel, uint filterId, ushort crc)
            : base()
        {
            m_Channel = channel;
            m_FilterId = filterId;
            m_CRC = crc;
        }
    }
}
