/*
 * Remoteable install-system device with a numeric id, DeviceStatus get and set, and a snapshot
 * written to a path that reports success.
 */
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Common.InstallSys
{
    public interface IInstSysDevice : IRemoteableEntity, IInstSysStatusAware<DeviceStatus>
    {
        uint DeviceId { get; }
        bool TryGenerateSnapshot(string outPath);
    }
}
