/*
 * Model exposing an integer minimum offline time for reboots.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMinimumRebootOfflineTime : IEntityModel, IProvideUniqueId
    {
        int MinimumRebootOfflineTime { get; }
    }
}
