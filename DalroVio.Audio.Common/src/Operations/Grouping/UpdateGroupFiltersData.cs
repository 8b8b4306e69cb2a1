/*
 * Carries group filter parameters for one channel and slot as an operation, where the channel,
 * slot and collection are set only in the constructor.
 */
using DalroVio.Audio.Common.Grouping;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.Grouping
{
    public class UpdateGroupFiltersData : Operation
    {
        private readonly ChannelIdentifier m_Channel;
        private readonly GroupFiltersParametersCollection m_Parameters;
        private readonly ushort m_Slot;

        public ChannelIdentifier Channel
        {
            get
            {
                return m_Channel;
            }
        }

        public ushort Slot
        {
            get
            {
                return m_Slot;
            }
        }


        public GroupFiltersParametersCollection Parameters
        {
            get
            {
                return m_Parameters;
            }
        }

        /// <summary>
        /// No null or range check is made here. The slot can be any ushort from 0 to 65535, and the
        /// collection reference is kept as passed rather than copied.
        /// </summary>
        public UpdateGroupFiltersData(ChannelIdentifier channel, ushort slot, GroupFiltersParametersCollection parameters)
        {
            m_Channel = channel;
            m_Slot = slot;
            m_Parameters = parameters;
        }
    }
}
