using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.PresetLocking.KDSP
{
    /// <summary>
    /// Get command for single channel preset locking
    /// </summary>
    public class GetChannelLocking : Command
    {
        private readonly DSPChannelIdentifier m_Channel;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetChannelLocking"/> class.
        /// </summary>
        /// <param name="channel">The channel to operate on.</param>
        public GetChannelLocking(DSPChannelIdentifier channel)
        {
            // The channel is appended to CommandId, so gets for different channels keep distinct
            // ids.
            m_Channel = channel;
        }

        /// <summary>
        /// Gets a copy of the channel to get from
        /// </summary>
        public DSPChannelIdentifier Channel
        {
            get { return m_Channel; }
        }

        /// <inheritdoc />
        public override string CommandId
        {
            // This relies on the string form of DSPChannelIdentifier to tell channels apart in the
            // id.
            get { return base.CommandId + m_Channel; }
        }
    }
}
