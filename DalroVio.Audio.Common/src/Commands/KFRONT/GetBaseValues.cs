using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to get the base value of an amplifier
    /// </summary>
    public class GetBaseValues : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetBaseValues" /> class.
        /// </summary>
        public GetBaseValues()
        {
        }
    }
}
