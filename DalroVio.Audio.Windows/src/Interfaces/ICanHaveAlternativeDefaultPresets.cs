using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes something capable of alternative default presets.
    /// </summary>
    public interface ICanHaveAlternativeDefaultPresets : ICanHaveDefaultPreset, IEntityModel, IProvideUniqueId
    {
        /// <summary>
        /// Gets the alternative default presets.
        /// </summary>
        /// <value>
        /// The alternative default presets.
        /// </value>
        Dictionary<string, AudioSystemStatusEntity> AlternativeDefaultPresets { get; }
    }
}
