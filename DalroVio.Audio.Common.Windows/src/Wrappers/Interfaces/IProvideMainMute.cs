using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for a channel component that offers a list of all the available mute components.
    /// </summary>
    public interface IProvideMainMute : IProvideWaysCount {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="LineMutesComponentsWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<LineMutesComponentsWrapper> MainMutes { get; }
        /// <summary>
        /// The number of <see cref="LineMutesComponentsWrapper"/>s contained in the <see cref="MainMutes"/> list.
        /// </summary>
        int MainMutesCount { get; }
    }
}
