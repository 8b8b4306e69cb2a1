using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for a channel component that offers a list of all the available polarity components.
    /// </summary>
    public interface IProvideMainPolarity : IProvideWaysCount {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="PolarityComponentWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<PolarityComponentWrapper> MainPolarities { get; }
        /// <summary>
        /// The number of <see cref="PolarityComponentWrapper"/>s contained in the <see cref="MainPolarities"/> list.
        /// </summary>
        int MainPolaritiesCount { get; }
    }
}
