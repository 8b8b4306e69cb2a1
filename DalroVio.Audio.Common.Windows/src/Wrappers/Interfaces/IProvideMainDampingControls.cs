using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for a main output processing component that offers a list of all the available damping control components.
    /// </summary>
    public interface IProvideMainDampingControls {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="DampingControlComponentWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<DampingControlComponentWrapper> MainDampingControls { get; }
        /// <summary>
        /// The number of <see cref="DampingControlComponentWrapper"/>s contained in the <see cref="MainDampingControls"/> list.
        /// </summary>
        int MainDampingControlsCount { get; }
    }
}
