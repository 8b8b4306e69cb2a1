using System.Collections.Generic;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using DalroVio.Audio.Common.Windows.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Windows.Wrappers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.PhysicalEntities
{
    /// <summary>
    ///     Describes a selector position.
    /// </summary>
    public interface ISelectorPosition : IBlock
    {
        /// <summary>
        /// Use as pseudo-bool to determine if the diagnostic indicator of the generator or a reference generator is in use.
        /// </summary>
        /// <value><c>true</c> if this instance is patched; otherwise, <c>false</c>.</value>
        bool IsPatched { get; }
    }

    /// <summary>
    /// Selector position that routes one source to a set of zones. Zones are changed only through
    /// the Add, Remove and Clear methods, since AssociatedZones is read-only to callers. The Add
    /// methods say nothing about duplicates, so the behaviour on a repeated zone is left to each
    /// implementation.
    /// </summary>
    public interface ISourceSelectorPosition : ISelectorPosition
    {
        /// <summary>
        /// Gets the associated zones.
        /// </summary>
        /// <value>The associated zones.</value>
        IReadOnlyObservableList<IZone> AssociatedZones { get; }

        /// <summary>
        /// Gets or sets the associated source.
        /// </summary>
        /// <value>The associated source.</value>
        DalroVio.Audio.Entities.SourceEntities.ISourceEntity AssociatedSource { get; set; }

        /// <summary>
        /// Adds the associated zone.
        /// </summary>
        /// <param name="zone">The zone.</param>
        void AddAssociatedZone(IZone zone);

        /// <summary>
        /// Adds the associated zones.
        /// </summary>
        /// <param name="zones">The zones.</param>
        void AddAssociatedZones(IEnumerable<IZone> zones);

        /// <summary>
        /// Clears the associated zones.
        /// </summary>
        void ClearAssociatedZones();

        /// <summary>
        /// Removes the associated zone.
        /// </summary>
        /// <param name="zone">The zone.</param>
        void RemoveAssociatedZone(IZone zone);
    }

    /// <summary>
    /// Allows a physical device to have a selector knob.
    /// </summary>
    public interface ISelectorEntity : IPhysicalEntity, IInstSysStatusAware<EventTriggerStatus>,
        IInstSysStatusAware<EventHandlerStatus>, IInstSysStatusAware<KnobStatus>
    {
        /// <summary>
        /// Use as pseudo-bool to determine if the diagnostic indicator of the generator or a reference generator is in use.
        /// </summary>
        /// <value><c>true</c> if this instance is patched; otherwise, <c>false</c>.</value>
        bool IsPatched { get; }
    }

    /// <summary>
    /// Defines a selector entity generic.
    /// </summary>
    /// <typeparam name="T">A type deriving ISelectorPosition.</typeparam>
    public interface ISelectorEntity<out T> : ISelectorEntity where T : ISelectorPosition
    {
        /// <summary>
        /// Gets the positions.
        /// </summary>
        /// <value>The positions.</value>
        IReadOnlyList<T> Positions { get; }
    }
}
