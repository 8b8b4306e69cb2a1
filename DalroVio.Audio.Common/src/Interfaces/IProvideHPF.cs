using DalroVio.Audio.Common.Filters;

namespace DalroVio.Audio.Common.Interfaces {
    /// <summary>
    /// Exposes the high-pass filter as a crossover filter.
    /// </summary>
    public interface IProvideHPF {
        ICrossoverFilter HighPassFilter { get; }

        /// <summary>
        /// True while the equalizer (and so the high-pass filter) may not be edited.
        /// </summary>
        bool IsEqualizerLocked { get; }
    }
}
