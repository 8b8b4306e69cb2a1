using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces
{
    /// <summary>
    /// Provides the contracts needed for all implementers to provide their preset components and execute preset calls.
    /// </summary>
    public interface ISupportWsMatch : IRemoteableEntity
    {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="BaseSelectableComponentWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<BaseSelectableComponentWrapper> MatchDetailsWrappers { get; }
        /// <summary>
        /// The number of <see cref="BaseSelectableComponentWrapper"/>s contained in the <see cref="MatchDetailsWrappers"/> list.
        /// </summary>
        int MatchDetailsWrappersCount { get; }
    }
}
