using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.Output
{
    /// <summary>
    /// Send this command to the Kdsp to request the number of samples and spare
    /// </summary>
    public class GetNumberOfSamplesAndSpare : BaseCommand
    {
        public DSPChannelIdentifier Channel { get; set; }

        /// <summary>
        /// First step of GetOutputImpedence; the reply carries the sample count every later read
        /// depends on.
        /// </summary>
        public GetNumberOfSamplesAndSpare(DSPChannelIdentifier channel)
        {
            this.Channel = channel;
        }
    }
}
