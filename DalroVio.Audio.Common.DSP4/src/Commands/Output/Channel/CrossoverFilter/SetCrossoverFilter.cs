using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel.CrossoverFilter
{
    /// <summary>
    /// Sets one crossover filter, chosen by index, in one aggregated command: enable, alignment,
    /// frequency and slope, as the channel's crossover filter sends them one by one.
    /// </summary>
    public class SetCrossoverFilter : AggregatedCommand
    {
        public readonly PresetNumberEnum Preset;

        public SetCrossoverFilter(PresetNumberEnum preset, DSPChannelIdentifier channel, byte index,
            CrossoverFilterAlignment alignment, bool isEnabled, double frequency, double slope) :
            base(new Command[]
            {
                new DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter.SetEnable(channel, index, isEnabled),
                new DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter.SetAlignment(channel, index, alignment),
                new DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter.SetFrequency(channel, index, frequency),
                new DalroVio.Audio.Common.Commands.KDSP.Channel.CrossoverFilter.SetSlope(channel, index, slope)
            })
        {
            Preset = preset;
        }
    }
}
