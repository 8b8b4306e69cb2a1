using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for a component to provide a list of all the available auto setup components.
    /// </summary>
    public interface IProvideAutoSetup {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="AutoSetupComponentWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<AutoSetupComponentWrapper> AutoSetupComponents { get; }
        /// <summary>
        /// The number of <see cref="AutoSetupComponentWrapper"/>s in the <see cref="AutoSetupComponents"/>.
        /// </summary>
        int AutoSetupComponentsCount { get; }
    }
}
