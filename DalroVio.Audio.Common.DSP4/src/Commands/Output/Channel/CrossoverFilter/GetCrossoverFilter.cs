using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel.CrossoverFilter
{
    /// <summary>
    /// Requests the settings of one of a channel's two crossover filters in one preset.
    /// </summary>
    public class GetCrossoverFilter : BaseCommand
    {
        public PresetNumberEnum PresetNumber { get; private set; }
        public DSPChannelIdentifier Channel { get; private set; }
        public XOverFilterEnum XOverFilter { get; private set; }

        public GetCrossoverFilter(PresetNumberEnum presetNumber, DSPChannelIdentifier channel, XOverFilterEnum xOverFilter)
        {
            PresetNumber = presetNumber;
            Channel = channel;
            XOverFilter = xOverFilter;
        }
    }
}
