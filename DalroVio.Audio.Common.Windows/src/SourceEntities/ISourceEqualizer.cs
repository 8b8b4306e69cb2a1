using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Windows.SourceEntities {
    /// <summary>
    /// Provides the contracts needed for the equalizer for Sources for Windows integration.
    /// </summary>
    public interface ISourceEqualizer : IEqualizer {
        /// <summary>
        /// <see cref="ISourceEntity"/> to which the <see cref="ISourceEqualizer"/> belongs.
        /// </summary>
        ISourceEntity Source { get; }
        /// <summary>
        /// <see cref="IEditableComponent{Double}"/> containing the gain value of the source equalizer.
        /// </summary>
        IEditableComponent<double> Gain { get; }
    }
}
