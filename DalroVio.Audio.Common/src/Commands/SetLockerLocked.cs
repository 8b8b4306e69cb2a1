using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Set a lockable device to 'locked'
    /// </summary>
    public class SetLockerLocked : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetLockerLocked" /> class.
        /// </summary>
        /// <param name="path"></param>
        public SetLockerLocked(string path)
        {
            // CommandId is not overridden here, so lock commands for different paths share the
            // base id.
            DeviceKey = path;
        }

        /// <summary>
        /// Gets the path of the device
        /// </summary>
        public string DeviceKey { get; private set; }
    }
}
