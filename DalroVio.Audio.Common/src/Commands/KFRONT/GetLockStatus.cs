using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to get the device's locking status
    /// </summary>
    public class GetLockStatus : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetLockStatus" /> class.
        /// </summary>
        public GetLockStatus()
        {
        }
    }
}
