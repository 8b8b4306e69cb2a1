namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read
{
    /// <summary>
    /// Reads the maximum output voltage for the given number of channels.
    /// </summary>
    public class GetMaxOutputVoltageCommand : BaseCommand
    {
        public int Channels => _channels;

        readonly int _channels;

        public GetMaxOutputVoltageCommand(int channels)
        {
            _channels = channels;
        }
    }
}
