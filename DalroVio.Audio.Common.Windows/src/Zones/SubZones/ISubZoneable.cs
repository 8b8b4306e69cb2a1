namespace DalroVio.Audio.Common.Windows.Zones.SubZones {
    /// <summary>
    /// Provides all the operations a <see cref="IZoneable"/> should support to be used in sub-zones.
    /// </summary>
    /// <inheritdoc />
    public interface ISubZoneable : IZoneable {
        /// <summary>
        /// The <see cref="SubZoneCollection"/> to which the <see cref="ISubZoneable"/> is assigned.
        /// </summary>
        SubZoneCollection SubZones { get; }

        /// <summary>
        /// Determines wether the amplifier supports an <paramref name="ISubZone"/> for the <see cref="ISubZoneable"/>.
        /// </summary>
        /// <param name="subZone">
        /// An <see cref="ISubZone"/>.
        /// This value is assumed to be an available <see cref="ISubZone"/> (in <see cref="IZoneSupport.SubZones"/>).
        /// </param>
        /// <returns>True or false, wether the <see cref="ISubZoneable"/> can be assigned</returns>
        bool CanBeAssignedTo(ISubZone subZone);
    }
}
