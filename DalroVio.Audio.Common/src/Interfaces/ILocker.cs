/*
 * Locker with a state, lock and unlock calls, an Enable and a settable management-mode flag. The
 * generic form adds setting a typed locking code.
 */
using DalroVio.Audio.Common.Components;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ILocker
    {
        LockerStateEnum LockerState { get; }

        void Unlock();
        void Lock();

        Enable Enable { get; }

        bool IsLockingManagementModeActive { get; set; }
    }

    public interface ILocker<T> : ILocker
    {
        void SetLockingCode(T value);
    }
}
