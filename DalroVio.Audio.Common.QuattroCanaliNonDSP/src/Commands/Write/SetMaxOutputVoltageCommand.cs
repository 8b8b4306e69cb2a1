namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write
{
    /// <summary>
    /// Command class to set the maximum output voltage of a specific channel.
    /// </summary>
    public class SetMaxOutputVoltageCommand : BaseChannelSetCommand
    {
        readonly double m_maxOutputVoltage;

        public double MaxOutputVoltage => m_maxOutputVoltage;

        public SetMaxOutputVoltageCommand(int channelIdx, double maxOutputVoltage) : base(channelIdx)
        {
            m_maxOutputVoltage = maxOutputVoltage;
        }

        public override string ToString()
        {
            return $"Set max output voltage {MaxOutputVoltage} on channel {Channel}";
        }
    }
}
