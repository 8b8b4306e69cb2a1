using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.Commands.LoadImpedance
{
    /// <summary>
    /// Represent the Dsp GetLoadModuleArray Command
    /// </summary>
    /// <seealso cref="DalroVio.Audio.Common.Commands.DSPCommand" />
    public class GetLoadModuleArray : DSPCommand
    {
        private readonly DSPChannelIdentifier m_Channel;

        /// <summary>
        /// Constructor of the GetLoadModuleArray
        /// </summary>
        /// <param name="channel">Channel to use</param>
        public GetLoadModuleArray(DSPChannelIdentifier channel)
            : base()
        {
            // The channel is appended to CommandId, so each channel's module request has its own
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
