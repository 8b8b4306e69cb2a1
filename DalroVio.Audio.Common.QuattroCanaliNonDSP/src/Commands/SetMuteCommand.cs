namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    /// <summary>
    /// Command class to set mute status of a specif channel.
    /// </summary>
    public class SetMuteCommand : BaseChannelSetCommand
    {
        readonly bool m_mute;

        public bool Mute => m_mute;

        /// <summary>
        /// Mute is volatile and is not persisted, per the base class.
        /// </summary>
        public SetMuteCommand(int channelIdx, bool mute) : base(channelIdx)
        {
            m_mute = mute;
        }
    }
}
