using System.Collections.Generic;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Windows.Zones {
    /// <summary>
    /// Provides all the operations an entity should support to be used in zones and sub-zones.
    /// </summary>
    public interface IZoneableEntity : IEntity {
        /// <summary>
        /// The <see cref="IZoneable"/>s for the <see cref="IZoneableEntity"/>.
        /// </summary>
        IEnumerable<IZoneable> Zoneables { get; }

        /// <summary>
        /// The amount of <see cref="IZoneable"/>s for the <see cref="IZoneableEntity"/>.
        /// </summary>
        int ZoneablesCount { get; }

        /// <summary>
        /// Clears the active source patching for all zones.
        /// </summary>
        void ClearActiveSourcesPatching();
    }
}
