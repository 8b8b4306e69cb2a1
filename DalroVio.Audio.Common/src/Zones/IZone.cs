namespace DalroVio.Audio.Common.Zones
{
    using System;
    using DalroVio.Entities;
    using SourceEntities;
    using InstallSys;
    using InstallSys.Statuses;
    using Interfaces;

    /// <summary>
    /// Represents a zone-entity
    /// </summary>
    public interface IZone :
        I4221SyncrhonizableEntity,
        IInstSysStatusAware<ZoneStatus>,
        IInstSysSceneStatusAware<ZoneSceneStatus>,
        IProvideRbGain,
        IProvideRbMute,
        ICanBlockGain
    {
        /// <summary>
        /// Gets or sets the active source binded to this zone
        /// </summary>
        ISourceEntity ActiveSource { get; set; }

        /// <summary>
        /// Gets the zone equalizer
        /// </summary>
        IZoneEqualizer Equalizer { get; }

        /// <summary>
        /// Gets the assigned IZoneable collection
        /// </summary>
        ZoneableCollection Zoned { get; }

        /// <summary>
        /// Gets the zone Id
        /// </summary>
        uint ZoneId { get; }

        /// <summary>
        /// Gets the zone Global Number
        /// </summary>
        uint ZoneGlobalNumber { get; }

        /// <summary>
        /// Gets a value indicating if the zone is assigned
        /// </summary>
        bool IsAssigned { get; }

        /// <summary>
        /// Gets a value indicating if this zone is relinking itself.
        /// </summary>
        /// <value>
        /// <c>true</c> if this zone is relinking itself; otherwise, <c>false</c>.
        /// </value>
        bool IsRelinking { get; }

        /// <summary>
        /// Gets or sets the active source blocked status for this zone
        /// </summary>
        bool IsActiveSourceBlocked { get; set; }

        /// <summary>
        /// Gets  a value indicating if this zone active source is changing.
        /// </summary>
        bool IsActiveSourceChanging { get; }

        /// <summary>
        /// Gets the zone index in relation to the zoneable
        /// </summary>
        uint Index { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance can be assigned to the specified zoneable.
        /// </summary>
        /// <param name="zoneable">The zoneable to check</param>
        /// <returns>
        ///   <c>true</c> if this instance can be assigned to the specified zoneable otherwise, <c>false</c>.
        /// </returns>
        bool CanBeAssignedTo(IZoneable zoneable);

        /// <summary>
        /// Relink this zone to the specified zoneableId
        /// </summary>
        void Relink();

        /// <summary>
        /// Relink this zone to the specified zoneableId
        /// </summary>
        /// <param name="zoneable">
        /// The zoneable.
        /// </param>
        void Relink(IZoneable zoneable);
    }
}
