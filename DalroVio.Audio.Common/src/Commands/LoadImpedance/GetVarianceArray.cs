using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.Commands.LoadImpedance
{
    /// <summary>
    /// Represent the Dsp GetVarianceArray Command
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.DSPCommand" />
    public class GetVarianceArray : DSPCommand
    {
        private readonly DSPChannelIdentifier m_Channel;

        /// <summary>
        /// Constructor of the GetVarianceArray
        /// </summary>
        /// <param name="channel">Channel to use</param>
        public GetVarianceArray(DSPChannelIdentifier channel)
            : base()
        {
            // The channel is appended to CommandId, so each channel's variance request has its own
            // id.
            m_Channel = channel;
        }

        /// <summary>
        /// Return the channel used on the command
        /// </summary>
        public DSPChannelIdentifier Channel
        {
            get { return m_Channel; }
        }

        /// <inheritdoc />
        public override string CommandId
        {
            // The id is the base DSP id with the channel's string form appended.
            get { return base.CommandId + m_Channel; }
        }
    }
}
