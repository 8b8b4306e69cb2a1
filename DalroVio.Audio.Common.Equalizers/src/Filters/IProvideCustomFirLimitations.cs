using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    /// <summary>
    /// The limits a device puts on custom FIR files it imports: a maximum number of taps and a
    /// fixed sample rate.
    /// </summary>
    public interface IProvideCustomFirLimitations
    {
        bool LimitImportableTaps { get; }
        int MaximumImportableTaps { get; }
        bool ForceSampleRate { get; }
        SamplingRate ForcedSampleRate { get; }
    }
}
