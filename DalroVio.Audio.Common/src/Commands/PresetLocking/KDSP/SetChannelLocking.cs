using DalroVio.Audio.Common.KDSP;
using System.Linq;

namespace DalroVio.Audio.Common.Commands.PresetLocking.KDSP
{
    /// <summary>
    /// Set command for single channel preset locking
    /// </summary>
    public class SetChannelLocking : DSPCommand
    {
        private readonly DSPChannelIdentifier m_Channel;
        private readonly ChannelLockingParametersCollection m_Parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetChannelLocking"/> class.
        /// </summary>
        /// <param name="channel">The channel to operate on.</param>
        /// <param name="parameters">The channel locking parameters.</param>
        public SetChannelLocking(DSPChannelIdentifier channel, ChannelLockingParametersCollection parameters)
        {
            // Only the channel goes into CommandId, not the parameters. Two sets for the same
            // channel share an id even when their parameters differ.
            m_Channel = channel;
            m_Parameters = parameters;
        }

        /// <summary>
        /// Gets the channel to get from
        /// </summary>
        public DSPChannelIdentifier Channel
        {
            get { return m_Channel; }
        }

        /// <summary>
        /// Gets the channel locking parameters.
        /// </summary>
        /// <value>
        /// The channel locking parameters.
        /// </value>
        public ChannelLockingParametersCollection Parameters
        {
            get { return m_Parameters; }
        }

        /// <inheritdoc />
        public override string CommandId
        {
            // The id is the base DSPCommand id with the channel's string form appended.
            get { return base.CommandId + m_Channel; }
        }
    }
}
