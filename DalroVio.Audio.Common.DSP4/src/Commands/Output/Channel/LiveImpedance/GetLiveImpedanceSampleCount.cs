using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel.LiveImpedance
{
    /// <summary>
    /// Reads how many live impedance samples one channel holds; there is no preset here.
    /// </summary>
    public class GetLiveImpedanceSampleCount : BaseCommand
    {
        public DSPChannelIdentifier Channel { get; private set; }

        public GetLiveImpedanceSampleCount(DSPChannelIdentifier channel)
        {
            Channel = channel;
        }
    }
}
