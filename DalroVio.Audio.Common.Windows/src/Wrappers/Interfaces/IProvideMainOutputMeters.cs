using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Wrappers.Interfaces {
    /// <summary>
    /// Provides the contracts needed for a output processing component that offers a list of all the available meter components.
    /// </summary>
    public interface IProvideMainOutputMeters : IProvideWaysCount {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="MeterComponentWrapper"/>s each containing a <see cref="IHasAudioChannelId"/>.
        /// </summary>
        IReadOnlyList<MeterComponentWrapper> MainOutputMeters { get; }
        /// <summary>
        /// The number of <see cref="MeterComponentWrapper"/>s contained in the <see cref="MainOutputMeters"/> list.
        /// </summary>
        int MainOutputMetersCount { get; }
    }
}
