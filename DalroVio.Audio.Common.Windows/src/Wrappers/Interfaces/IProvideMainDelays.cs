using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces
{
    /// <summary>
    /// Provides the contracts needed for a main output processing component that offers a list of all the available delay components.
    /// </summary>
    public interface IProvideMainDelays
    {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="DelayComponentWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<DelayComponentWrapper> MainDelays { get; }
        /// <summary>
        /// The number of <see cref="DelayComponentWrapper"/>s contained in the <see cref="MainDelays"/> list.
        /// </summary>
        int MainDelaysCount { get; }
    }
}
