using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set a device unlocked (will erase the locker, the codes and will return the device unlocked)
    /// </summary>
    public class SetLockerUnlocked : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetLockerUnlocked" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public SetLockerUnlocked(string path) : base(path) { }
    }
}
