/*
 * Describes a layer that also supplies a composite frequency response, magnitude and phase
 * modifiers, and a mode.
 */
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces {
    /// <summary>
    /// Layer with a read-only mode.
    /// </summary>
    public interface IAdvancedLayer : ILayer, IProvideCompositePointGenerator {
        /// <summary>
        /// Callers can read the mode through this interface but not set it.
        /// </summary>
        IReadOnlyComponent<LayerMode> Mode { get; }
    }
}
