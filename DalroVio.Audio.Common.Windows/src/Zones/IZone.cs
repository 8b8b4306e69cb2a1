using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.SourceEntities;
using DalroVio.Collections.Threading;

namespace DalroVio.Audio.Common.Windows.Zones {
    /// <summary>
    /// Provides contracts needed to use the implemented zones in the windows interaction library.
    /// </summary>
    public interface IZone : I4221SyncrhonizableEntity,
        IProvideRbGain,
        IProvideRbMute,
        ISupportGainLimits,
        IInstSysStatusAware<ZoneStatus>,
        IInstSysSceneStatusAware<ZoneSceneStatus>,
        ICanBlockGain {
        /// <summary>
        /// The zone's gain, as both IProvideRbGain and IProvideGain give it.
        /// </summary>
        new DalroVio.Entities.Components.Generic.IEditableComponent<double> ProvideGain { get; }
        /// <summary>
        /// The currently active <see cref="ISourceEntity"/> patch. Assuming <see cref="ICanGoOutOfFlows.ShouldNotifyOutOfFlows"/> is implemented, there is no need to check for the correctness of this value. Having it means, it is not out of flow.
        /// </summary>
        ISourceEntity ActiveSource { get; set; }
        /// <summary>
        /// The <see cref="IZoneEqualizer"/> component for the <see cref="IZone"/>.
        /// </summary>
        IZoneEqualizer Equalizer { get; }
        /// <summary>
        /// The <see cref="ZoneableCollection"/> containing all the assigned <see cref="IZoneable"/>s to the <see cref="IZone"/>.
        /// </summary>
        ZoneableCollection Zoned { get; }
        /// <summary>
        /// The <see cref="IList{T}"/> of <see cref="Zones.SubZones.ISubZone"/>s assigned to this zone.
        /// </summary>
        IThreadSafeReadOnlyObservableList<Zones.SubZones.ISubZone> SubZones { get; }
        /// <summary>
        /// The Id of the <see cref="IZone"/> from DeviceSource.
        /// </summary>
        uint ZoneId { get; }
        /// <summary>
        /// The global number of the zone.
        /// </summary>
        uint ZoneGlobalNumber { get; }
        /// <summary>
        /// Shows wether the <see cref="IZone"/> is assigned or not to a speaker.
        /// </summary>
        bool IsAssigned { get; }
        /// <summary>
        /// Gets a value indicating wether the <see cref="IZone"/> is relinking or not.
        /// </summary>
        bool IsRelinking { get; }
        /// <summary>
        /// Gets or sets a value indicating wether the ActiveSource property can be set to a value or not by other methods.
        /// </summary>
        bool IsActiveSourceBlocked { get; set; }
        /// <summary>
        /// Gets a value indicating wether the current active source is changing now or it has finished.
        /// </summary>
        bool IsActiveSourceChanging { get; }
        /// <summary>
        /// The index of the zone.
        /// </summary>
        uint Index { get; set; }
        /// <summary>
        /// The maximum number of sub-zones that can be attached to the <paramref name="IZone"/>.
        /// </summary>
        int MaxNumberOfSubzones { get; }
        /// <summary>
        /// Adds a <paramref name="ISubZone"/> as assigned to the <see cref="IZone"/>.
        /// </summary>
        /// <param name="name">The sub-zone name</param>
        /// <returns>The newly assigned sub-zone</returns>
        SubZones.ISubZone AddNewSubZone(string name = null);

        /// <summary>
        /// Puts the source in the priority slot (0 the highest); null empties the slot.
        /// </summary>
        void SetActiveSourceByPriority(DalroVio.Audio.Entities.SourceEntities.ISourceEntity source, int priority);
        /// <summary>
        /// The source in each priority slot (0 the highest; null for an empty slot).
        /// </summary>
        IThreadSafeReadOnlyObservableList<DalroVio.Audio.Entities.SourceEntities.ISourceEntity> ActiveSourceByPriority { get; }
        /// <summary>
        /// Determines wether the amplifier supports an <paramref name="IZoneable"/> for the given <paramref name="IZone"/>.
        /// </summary>
        /// <param name="zoneable">
        /// An <see cref="IZoneable"/>.
        /// This value is assumed to be an available <see cref="IZoneable"/> (in <see cref="IZoneableEntity.Zoneables"/>).
        /// </param>
        /// <returns>True or false, wether the <see cref="IZoneable"/> can be assigned</returns>
        bool CanBeAssignedTo(IZoneable zoneable);
        /// <summary>
        /// Adds a previously relinked <see cref="IZoneable"/> as assigned to the <see cref="IZone"/>.
        /// </summary>
        void Relink();
        /// <summary>
        /// Relinks an <see cref="IZoneable"/> to the <see cref="IZone"/>.
        /// </summary>
        /// <param name="zoneable">
        /// An <see cref="IZoneable"/>.
        /// This value is assumed to be an available <see cref="IZoneable"/> (in <see cref="IZoneableEntity.Zoneables"/>).
        /// </param>
        void Relink(IZoneable zoneable);
        /// <summary>
        /// Removes an assigned sub-zone from the <see cref="IZone"/>.
        /// </summary>
        /// <param name="subZone">The sub-zone that is currently present in the <see cref="SubZones"/> list</param>
        bool RemoveSubZone(Zones.SubZones.ISubZone subZone);
    }
}
