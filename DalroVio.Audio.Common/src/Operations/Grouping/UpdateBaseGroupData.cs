/*
 * Carries base group parameters for one channel and a slot number as an operation, with all three
 * values fixed at construction and exposed read-only.
 */
using DalroVio.Audio.Common.Grouping;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.Grouping
{
    public class UpdateBaseGroupData : Operation
    {
        private readonly ChannelIdentifier m_Channel;
        private readonly GroupParametersCollection m_Parameters;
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


        public GroupParametersCollection Parameters
        {
            get
            {
                return m_Parameters;
            }
        }

        /// <summary>
        /// The collection reference is stored as passed, so it may be null, and changes made to it
        /// elsewhere stay visible through Parameters.
        /// </summary>
        public UpdateBaseGroupData(ChannelIdentifier channel, ushort slot, GroupParametersCollection parameters)
        {
            m_Channel = channel;
            m_Slot = slot;
            m_Parameters = parameters;
        }
    }
}
