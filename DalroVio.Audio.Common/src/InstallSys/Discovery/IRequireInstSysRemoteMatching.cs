/*
 * Remoteable entity that can be bound to an install-system remote device and unbound from it
 * again.
 */
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Common.InstallSys.Discovery
{
    public interface IRequireInstSysRemoteMatching : IRemoteableEntity
    {
        void AssignInstSysRemoteEntity(InstSysRemoteDevice remoteDevice);
        void UnassignInstSysRemoteEntity();
    }
}
