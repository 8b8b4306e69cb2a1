/*
 * Extends lockable remoteable components with a read-only remote LockingType and its validity
 * flag. It adds two synchronize-locking requests, one without a value and one with an explicit
 * value.
 */
namespace DalroVio.Entities.Components;

public interface ILockableRemoteableComponent : ILockableEditableComponent, IRemoteableComponent
{
    bool IsRemoteLockingValid { get; }

    LockingType RemoteLocking { get; }

    void RequestSynchronizeLocking();

    void RequestSynchronizeLocking(LockingType value);
}
