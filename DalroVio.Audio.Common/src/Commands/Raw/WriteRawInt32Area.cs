using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.Raw
{
    /// <summary>
    /// Command to write an int value to a key defined in a memory area
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command{T}" />
    /// <seealso cref="DalroVio.Audio.Common.Commands.IBaseSetCommand" />
    /// <seealso cref="DalroVio.Audio.Common.Interfaces.IRawAreaCommand" />
    public class WriteRawInt32Area : WriteRawAreaCommand<int>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteRawInt32Area" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="area">The area.</param>
        public WriteRawInt32Area(int value, MemoryAreaDetailed area) : base(value, area)
        {
        }
    }
}
