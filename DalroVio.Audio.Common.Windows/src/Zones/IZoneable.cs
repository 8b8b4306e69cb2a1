using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Common.Windows.Zones {
    /// <summary>
    /// The interface that provides all the operations that can be done with a zoneable entity.
    /// </summary>
    public interface IZoneable : IProvideOverallMute,
        IProvideOverallGain {
        /// <summary>
        /// The <see cref="ZoneCollection"/> to which the <see cref="IZoneable"/> is assigned.
        /// </summary>
        ZoneCollection Zones { get; }

        /// <summary>
        /// A string containing the name of the zoneable, to be used for display.
        /// </summary>
        string ZoneableName { get; }

        /// <summary>
        /// The index of the Zoneable entity. This value is meant to be used when adding the <see cref="IZoneable"/> to a zone.
        /// </summary>
        int ZoneableGlobalIndex { get; }

        /// <summary>
        /// The size of the zoneable entity, meaning the channel number that is covered by that <see cref="IZoneable"/>.
        /// </summary>
        int Size { get; }

        /// <summary>
        /// Determines wether the amplifier supports an <paramref name="IZone"/> for the <see cref="IZoneable"/>.
        /// </summary>
        /// <param name="zone">
        /// An <see cref="IZone"/>.
        /// This value is assumed to be an available <see cref="IZone"/> (in <see cref="IZoneSupport.Zones"/>).
        /// </param>
        /// <returns>True or false, wether the <see cref="IZoneable"/> can be assigned</returns>
        bool CanBeAssignedTo(IZone zone);
    }
}
