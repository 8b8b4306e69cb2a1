using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.PresetLocking
{
    /// <summary>
    /// Get command for general preset locking
    /// </summary>
    public class GetGeneralLocking : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetGeneralLocking"/> class.
        /// </summary>
        public GetGeneralLocking()
        {
        }
    }
}
