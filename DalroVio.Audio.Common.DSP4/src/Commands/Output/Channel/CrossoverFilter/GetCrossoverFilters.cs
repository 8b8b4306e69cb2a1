using DalroVio.Audio.Common.KDSP;
using DalroVio.Network;

namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel.CrossoverFilter
{
    /// <summary>
    /// Requests both crossover filters of a channel in one preset.
    /// </summary>
    public class GetCrossoverFilters : AggregatedCommand
    {
        public GetCrossoverFilters(PresetNumberEnum presetNumber, DSPChannelIdentifier channel) :
            base(new Entities.Command[]
            {
                new GetCrossoverFilter(presetNumber, channel, XOverFilterEnum.Filter1),
                new GetCrossoverFilter(presetNumber, channel, XOverFilterEnum.Filter2)
            })
        {
        }
    }
}
