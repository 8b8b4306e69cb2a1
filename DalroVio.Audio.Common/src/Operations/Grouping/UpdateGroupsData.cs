/*
 * Carries a groups parameter collection for one channel as an operation, with no slot, unlike the
 * per-slot group operations beside it.
 */
using DalroVio.Audio.Common.Grouping;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.Grouping
{
    public class UpdateGroupsData : Operation
    {
        private readonly ChannelIdentifier m_Channel;
        private readonly GroupsParametersCollection m_Parameters;

        public ChannelIdentifier Channel
        {
            get
            {
                return m_Channel;
            }
        }


        public GroupsParametersCollection Parameters
        {
            get
            {
                return m_Parameters;
            }
        }

        /// <summary>
        /// Both values are stored unchecked, and the collection is kept by reference.
        /// </summary>
        public UpdateGroupsData(ChannelIdentifier channel, GroupsParametersCollection parameters)
        {
            m_Channel = channel;
            m_Parameters = parameters;
        }
    }
}
