namespace DalroVio.Audio.Common.Zones
{
    using System.ComponentModel;
    using DalroVio.Entities.Interfaces;

    /// <summary>
    /// Represents a static binable zone holder.
    /// </summary>
    public interface IZoneable : IProvideOverallMute, IProvideOverallGain, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the readonly zone collection representing the zones to which this entity is assigned
        /// </summary>
        ZoneCollection Zones { get; }

        /// <summary>
        /// Gets the physical IZoneable name
        /// </summary>
        string ZoneableName { get; }

        /// <summary>
        /// Gets the IZoneable Global Index
        /// </summary>
        int ZoneableGlobalIndex { get; }

        /// <summary>
        /// Returns the physical size of this zoneable.
        /// </summary>
        int Size { get; }

        /// <summary>
        /// Determines whether this instance can be assigned to the specified zone.
        /// </summary>
        /// <param name="zone">The zone to check</param>
        /// <returns>
        ///   <c>true</c> if this instance can be assigned to the specified zone; otherwise, <c>false</c>.
        /// </returns>
        bool CanBeAssignedTo(IZone zone);
    }
}
