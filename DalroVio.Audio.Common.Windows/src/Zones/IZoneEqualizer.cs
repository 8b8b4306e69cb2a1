using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Windows.Zones {
    /// <summary>
    /// Provides the contracts needed for the equalizer for Zones for Windows integration.
    /// </summary>
    public interface IZoneEqualizer : IEqualizer {
        /// <summary>
        /// <see cref="IZone"/> to which the <see cref="IZoneEqualizer"/> belongs.
        /// </summary>
        IZone Zone { get; }

        /// <summary>
        /// <see cref="IEditableComponent{double}"/> containing the gain value of the <see cref="IZoneEqualizer"/>.
        /// </summary>
        IEditableComponent<double> Gain { get; }
    }
}
