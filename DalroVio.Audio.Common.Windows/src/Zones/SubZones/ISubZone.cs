using System.ComponentModel;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Windows.Zones.SubZones {
    /// <summary>
    /// Provides the contracts needed for sub zones in the GarsaLin.Interaction.Windows library.
    /// </summary>
    public interface ISubZone : INotifyPropertyChanged,
        IHaveRootEntity<Zones.IZone>,
        IProvideRbGain,
        IInstSysStatusAware<SubZoneStatus>,
        IInstSysSceneStatusAware<SubZoneSceneStatus>,
        ICanBlockGain,
        ISupportGainLimits {
        /// <summary>
        /// The sub-zone's gain, as both IProvideRbGain and IProvideGain give it.
        /// </summary>
        new DalroVio.Entities.Components.Generic.IEditableComponent<double> ProvideGain { get; }
        /// <summary>
        /// A string containing the name of the sub-zone, to be used for display.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// The Id of the <see cref="ISubZone"/> from DeviceSource.
        /// </summary>
        uint SubZoneId { get; }
        /// <summary>
        /// The number of the <see cref="ISubZone"/>.
        /// </summary>
        uint SubZoneNumber { get; }
        /// <summary>
        /// Shows wether the <see cref="ISubZone"/> is assigned or not to a speaker.
        /// </summary>
        bool IsAssigned { get; }
        /// <summary>
        /// The <see cref="SubZoneableCollection"/> containing all the assigned <see cref="ISubZoneable"/>s to the <see cref="ISubZone"/>.
        /// </summary>
        SubZoneableCollection SubZoned { get; }

        /// <summary>
        /// Determines wether the amplifier supports an <paramref name="ISubZoneable"/> for the given <paramref name="ISubZone"/>.
        /// </summary>
        /// <param name="subZoneable">
        /// An <see cref="ISubZoneable"/>.
        /// This value is assumed to be an available <see cref="ISubZoneable"/> (in <see cref="ISubZoneable.SubZones"/>).
        /// </param>
        /// <returns>True or false, wether the <see cref="ISubZoneable"/> can be assigned</returns>
        bool CanBeAssignedTo(ISubZoneable subZoneable);
    }
}
