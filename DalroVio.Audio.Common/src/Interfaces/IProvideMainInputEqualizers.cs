/*
 * Exposes main input equalizer wrappers and a count, alongside the inherited ways count.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideMainInputEqualizers : IProvideWaysCount {
        IReadOnlyList<EqualizerComponentWrapper> MainInputEqualizers { get; }
        int MainInputEqualizersCount { get; }
    }
}
