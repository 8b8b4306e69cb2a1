namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Sets the locker codes (turns locker back to 'unlocked' mode)
    /// </summary>
    public class SetLockerCode<T> : BaseSetCommand<T>
    {
        /// <summary>
        /// Constractor of SetLocker
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path">Set Locker to path</param>
        public SetLockerCode(T value, string path, params object[] parameters) : base(value, path + "Code", parameters)
        {
        }
    }
}
