using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for a main output processing component that offers a list of all the available gain components.
    /// </summary>
    public interface IProvideMainGains {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="GainComponentWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<GainComponentWrapper> MainGains { get; }
        /// <summary>
        /// The number of <see cref="GainComponentWrapper"/>s contained in the <see cref="MainGains"/> list.
        /// </summary>
        int MainGainsCount { get; }
    }
}
