namespace DalroVio.Protection
{
    /// <summary>
    /// Something that can be locked with a code and unlocked only with the valid code.
    /// </summary>
    public interface ILocker
    {
        bool CanUnlock(object code);

        bool Unlock(object code);

        bool Lock(object code);

        bool ReLock(object oldCode, object newCode);
    }
}
