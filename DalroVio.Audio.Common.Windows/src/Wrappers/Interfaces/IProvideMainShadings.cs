using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces
{
    /// <summary>
    /// Provides the contracts needed for a main output processing component that offers a list of all the available shading components.
    /// </summary>
    public interface IProvideMainShadings
    {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="Wrappers.ShadingComponentWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<ShadingComponentWrapper> MainShadings { get; }
        /// <summary>
        /// The number of <see cref="Wrappers.ShadingComponentWrapper"/>s contained in the <see cref="MainShadings"/> list.
        /// </summary>
        int MainShadingsCount { get; }
    }
}
