/*
 * Equalizer filter contract defined by a tap count and its taps.
 */
using DalroVio.Entities;
using DalroVio.Audio.Common.Filters;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public interface IFIRFilter : IEqualizerFilter
    {
        Components.TapsNumber TapsNumber { get; }

        Components.Taps Taps { get; }
    }
}
