namespace DalroVio.Audio.Common.PhysicalEntities
{
    using System.Collections.Generic;
    using Collections.ObjectModel;
    using DalroVio.Entities;
    using Events.Interfaces;
    using GPI;
    using DalroVio.Interfaces;
    using Zones;

    /// <summary>
    /// Represents a physical entity
    /// </summary>
    public interface IPhysicalEntity : IEntity, IProvideName
    {
        /// <summary>
        /// Get the Physical entity Id
        /// </summary>
        uint PhysicalEntityId { get; }

        /// <summary>
        /// Gets or sets the assigned GPI
        /// </summary>
        IGpi AssignedGpi { get; set; }

        /// <summary>
        /// Gets a readonly collection of the controlled zones by the physical entity
        /// </summary>
        IReadOnlyObservableList<IZone> ControlledZones { get; }

        /// <summary>
        /// Adds a zone to the physical entity
        /// </summary>
        /// <param name="zone">The zone to associate</param>
        void AddControlledZone(IZone zone);

        /// <summary>
        /// Adds multiple zones to the physical entity
        /// </summary>
        /// <param name="zones">The zones to add</param>
        void AddControlledZone(IEnumerable<IZone> zones);

        /// <summary>
        /// Clears all the controlled zones
        /// </summary>
        void ClearControlledZones();

        /// <summary>
        /// Remove a zone from the physical entity
        /// </summary>
        /// <param name="zone">The zone to remove</param>
        void RemoveControlledZone(IZone zone);

        /// <summary>
        /// Method that implements the reset of the entity
        /// </summary>
        void Reset();
    }
}
