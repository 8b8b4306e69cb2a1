using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel.LiveImpedance
{
    /// <summary>
    /// Reads the mean live impedance of one channel; there is no preset here.
    /// </summary>
    public class GetMeanImpedance : BaseCommand
    {
        public DSPChannelIdentifier Channel { get; private set; }

        public GetMeanImpedance(DSPChannelIdentifier channel)
        {
            Channel = channel;
        }
    }
}
