/*
 * Entity exposing a ThreadSafe<bool> flag for synchronizing from 4221.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.InstallSys
{
    public interface I4221SyncrhonizableEntity : IEntity
    {
        ThreadSafe<bool> IsSyncronizingFrom4221 { get; }
    }
}
