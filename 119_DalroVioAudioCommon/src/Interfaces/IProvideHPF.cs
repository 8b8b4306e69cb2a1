using DalroVio.Audio.Common.Filters;

namespace DalroVio.Audio.Common.Interfaces {
    /// <summary>
    /// Exposes the high-pass filter as a crossover filter.
    /// </summary>
    public interface IProvideHPF {
        ICrossoverFilter HighPassFilter { get; }
    }
}
