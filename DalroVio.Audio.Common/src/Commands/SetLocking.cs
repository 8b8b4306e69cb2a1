using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Sets the locker to 'locked' mode
    /// </summary>
    public class SetLocking : BaseSetCommand<LockingType>
    {
        /// <summary>
        /// Constractor of SetLocking
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="parameters">list</param>
        /// <param name="path">Locking Path</param>
        public SetLocking(LockingType value, string path, params object[] parameters) : base(value, path, parameters)
        {
            
        }
    }
}
