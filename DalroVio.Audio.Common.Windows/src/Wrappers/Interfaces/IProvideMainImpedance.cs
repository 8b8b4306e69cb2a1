using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for a channel component that offers a list of all the available impedance components.
    /// </summary>
    public interface IProvideMainImpedance : IProvideWaysCount {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="ImpedanceComponentWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<ImpedanceComponentWrapper> MainImpedances { get; }
        /// <summary>
        /// The number of <see cref="ImpedanceComponentWrapper"/>s contained in the <see cref="MainImpedances"/> list.
        /// </summary>
        int MainImpedancesCount { get; }
    }
}
