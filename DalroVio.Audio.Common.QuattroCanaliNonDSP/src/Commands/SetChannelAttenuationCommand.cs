namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    /// <summary>
    /// Command class to set attenuation level of a specif channel.
    /// </summary>
    public class SetChannelAttenuationCommand : BaseChannelSetCommand
    {
        readonly double m_attenuation;

        public double Attenuation => m_attenuation;

        /// <summary>
        /// The attenuation level is stored unchanged, with no range check.
        /// </summary>
        public SetChannelAttenuationCommand(int channelIdx, double attenuationLevel) : base(channelIdx)
        {
            m_attenuation = attenuationLevel;
        }

        public override string ToString()
        {
            return $"Set attenuation {Attenuation} on channel {Channel}";
        }
    }
}
