using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel.Limiter
{
    /// <summary>
    /// Reads the limiter block of one output channel.
    /// </summary>
    public class GetLimiter : BaseCommand
    {
        public DSPChannelIdentifier ChannelIdentifier { get; private set; }

        public GetLimiter(DSPChannelIdentifier channelIdentifier)
        {
            ChannelIdentifier = channelIdentifier;
        }
    }
}
