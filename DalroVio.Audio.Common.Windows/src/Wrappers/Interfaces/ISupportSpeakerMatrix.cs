using DalroVio.Audio.Common.Wrappers;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces
{
    /// <summary>
    /// Provides the contracts needed for all implementers to provide their matrix components names.
    /// </summary>
    public interface ISupportSpeakerMatrix
    {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="BaseSelectableComponentWrapper"/>s each containing an <see cref="IHasAudioChannelId"/>, because for some products it is possible to have multiple instances of it.
        /// </summary>
        IReadOnlyList<BaseSelectableComponentWrapper> MatrixComponents { get; }
        /// <summary>
        /// The number of <see cref="BaseSelectableComponentWrapper"/>s contained in the <see cref="MatrixComponents"/> list.
        /// </summary>
        int MatrixComponentsCount { get; }
        /// <summary>
        /// Gets the matrix input name at the specified index.
        /// </summary>
        /// <param name="channel">The index of the channel</param>
        string GetInputName(int channel);
        /// <summary>
        /// Returns all the signal link entities for the specified speaker.
        /// </summary>
        /// <param name="speakerIndex">A <see cref="int"/> representing the index of the speaker.</param>
        /// <returns>All the signal link entities for the speaker or null if the speaker index doesn't correspond to any index of the speakers in the interface.</returns>
        List<SignalLink> GetSpeakerLinks(int speakerIndex);

        /// <summary>
        /// Raised when the browsing value of the current channels has changed.
        /// </summary>
        event EventHandler RequestMatrixRefresh;
    }
}
