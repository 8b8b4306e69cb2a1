using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities;
using DalroVio.Interfaces;
using DalroVio.Events.Interfaces;

namespace DalroVio.Audio.Windows.InstallSys
{
    /// <summary>
    /// Audio system physical enddpoint contract to be deployed.
    /// </summary>
    public interface IInstSysDeployableDevice : IRemoteableEntity, IZoneableEntity, ISpeakerableEntity,
        IInstSysDevice, IInstSysStatusAware<DeviceStatus>
    {
        /// <summary>
        /// Raised when the device has been initialised (the remoteable entities' event).
        /// </summary>
        event InitializationSucceededEventHandler InitializationSucceeded;

        /// <summary>
        /// Determines if instance should be deployed.
        /// This is method is used to determine if a specific rule should skip the device during
        /// deployment.
        /// </summary>
        /// <returns>false if the instance should be skipped, true otherwise.</returns>
        bool ShouldBeDeployed();
    }
}
