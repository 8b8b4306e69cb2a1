using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.Commands.LoadImpedance
{
    /// <summary>
    /// Represent the Dsp Frequency Array Command
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.DSPCommand" />
    public class GetFrequencyArray : DSPCommand
    {
        private readonly DSPChannelIdentifier m_Channel;

        /// <summary>
        /// Constructor of the GetFrequencyArray
        /// </summary>
        /// <param name="channel">Channel to use</param>
        public GetFrequencyArray(DSPChannelIdentifier channel):base()
        {
            // The channel is appended to CommandId, so requests for different channels keep
            // separate ids.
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
            // This depends on the string form of DSPChannelIdentifier being distinct per channel.
            get { return base.CommandId + m_Channel; }
        }
    }
}
