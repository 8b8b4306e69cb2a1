namespace DalroVio.Protection.Generic
{
    /// <summary>
    /// Typed locker: the code is a T.
    /// </summary>
    public interface ILocker<T> : ILocker
    {
        bool CanUnlock(T code);

        bool Unlock(T code);

        bool Lock(T code);

        bool ReLock(T oldCode, T newCode);
    }
}
