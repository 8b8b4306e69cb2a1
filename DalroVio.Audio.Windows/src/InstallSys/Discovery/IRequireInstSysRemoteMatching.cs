using DalroVio.Entities;
using DalroVio.Events.Interfaces;
using DalroVio.Interfaces;
using DalroVio.Audio.Common.InstallSys.Discovery;

namespace DalroVio.Audio.Windows.InstallSys.Discovery
{
    /// <summary>
    /// Describes an entity that requires matching with a remote device.
    /// </summary>
    public interface IRequireInstSysRemoteMatching : IRemoteableEntity
    {
        /// <summary>
        /// Assigns the specified remote device.
        /// </summary>
        /// <param name="remoteDevice">The remote device.</param>
        void AssignInstSysRemoteEntity(InstSysRemoteDevice remoteDevice);

        /// <summary>
        /// Unassigns this instance.
        /// </summary>
        void UnassignInstSysRemoteEntity();
    }
}
