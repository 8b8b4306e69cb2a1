namespace DalroVio.Audio.Common.Zones
{
    using System.Collections.Generic;
    using Audio.Common.Zones;
    using DalroVio.Entities;
    using DalroVio.Interfaces;

    /// <summary>
    /// Represents an entity with zoneables
    /// </summary>
    public interface IZoneableEntity : IEntity, IProvideName
    {
        /// <summary>
        /// Gets a collection of zoneables
        /// </summary>
        IEnumerable<IZoneable> Zoneables { get; }

        /// <summary>
        /// Gets the total number of zoneables
        /// </summary>
        int ZoneablesCount { get; }

        /// <summary>
        /// Clears the active sources patching
        /// </summary>
        void ClearActiveSourcesPatching();
    }
}
