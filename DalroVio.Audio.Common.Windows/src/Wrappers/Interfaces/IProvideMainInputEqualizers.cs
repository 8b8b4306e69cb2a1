using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for an input processing component that offers a list of all the available equalizer components.
    /// </summary>
    public interface IProvideMainInputEqualizers : IProvideWaysCount {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="EqualizerComponentWrapper"/>s each containing an equalizer component supported by the respective product.
        /// </summary>
        IReadOnlyList<EqualizerComponentWrapper> MainInputEqualizers { get; }
        /// <summary>
        /// The number of <see cref="EqualizerComponentWrapper"/>s contained in the <see cref="MainInputEqualizers"/> list.
        /// </summary>
        int MainInputEqualizersCount { get; }
    }
}
