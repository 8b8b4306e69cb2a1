/*
 * Model that checks whether a remote entity has enough PoE for a firmware update.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ICantFirmwareUpdateWithWeakPoE : IEntityModel, IProvideUniqueId
    {
        bool HasEnoughPoEToDoFirmwareUpdate(Network.RemoteEntity entity);
    }
}
