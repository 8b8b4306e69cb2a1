using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.PresetLocking.KDSP
{
    /// <summary>
    /// Get command for common to all channels preset locking
    /// </summary>
    public class GetCommonLocking : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCommonLocking"/> class.
        /// </summary>
        public GetCommonLocking()
        {
        }
    }
}
