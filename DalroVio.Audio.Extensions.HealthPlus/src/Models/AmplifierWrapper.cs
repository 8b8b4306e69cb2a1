using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// One amplifier of the amplifiers page: the system's amplifier entity with the health values the
    /// page shows (state, temperature, firmware), read from the entity and the discovered device
    /// behind it each time the page refreshes (<see cref="Refresh"/>).
    /// </summary>
    public class AmplifierWrapper : PropertyChangedBase
    {
        private RemoteEntityWrapper m_deviceWrapper;

        public AmplifierWrapper(RemoteableEntity remoteableEntity)
        {
            RemoteableEntity = remoteableEntity;
        }

        /// <summary>The system's amplifier.</summary>
        public RemoteableEntity RemoteableEntity { get; }

        public string Name => RemoteableEntity?.Name;

        public string Serial => m_deviceWrapper?.Serial ?? RemoteableEntity?.Serial;

        public string FirmwareVersion => m_deviceWrapper?.FirmwareVersionString;

        /// <summary>The amplifier is linked to no device: it is only in the project.</summary>
        public bool IsVirtual => RemoteableEntity != null && !RemoteableEntity.IsLinked;

        /// <summary>The amplifier's device is in standby.</summary>
        public bool IsStandby => RemoteableEntity is ISupportStandby standby
            && standby.StandbyStatus?.IsRemoteStateValid == true && standby.StandbyStatus.RemoteState;

        /// <summary>The amplifier's device is connected and working (not in standby).</summary>
        public bool IsOnline => RemoteableEntity != null && RemoteableEntity.IsLinkActive && !IsStandby;

        /// <summary>The amplifier's temperature (°C); NaN while it gives none.</summary>
        public double Temperature => RemoteableEntity is IProvideTemperature temperature
            && temperature.Temperature?.IsRemoteStateValid == true
            ? temperature.Temperature.RemoteState
            : double.NaN;

        /// <summary>The device's firmware is not one the program supports.</summary>
        public bool IsFirmwareNotSupported => m_deviceWrapper != null && !m_deviceWrapper.IsFirmwareSupported;

        /// <summary>A newer firmware than the device's is suggested for it.</summary>
        public bool IsFirmwareOutdated => !IsFirmwareNotSupported
            && m_deviceWrapper?.FirmwareVersionString != null
            && RemoteableEntity is IProvideFirmwareSuggestions suggestions
            && suggestions.SuggestedFwVersion?.CompareVersion(m_deviceWrapper.FirmwareVersionString) == FirmwareReference.CompareResult.Older;

        /// <summary>
        /// Takes the discovered device behind the amplifier (null: none) and tells the page that the
        /// values may have changed.
        /// </summary>
        public void Refresh(RemoteEntityWrapper deviceWrapper)
        {
            m_deviceWrapper = deviceWrapper;
            OnPropertyChanged(string.Empty);
        }
    }
}
