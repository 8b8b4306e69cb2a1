using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.Raw
{
    /// <summary>
    /// Command to write an unsigned int value to a key defined in a memory area
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command{T}" />
    /// <seealso cref="DalroVio.Audio.Common.Commands.IBaseSetCommand" />
    /// <seealso cref="DalroVio.Audio.Common.Interfaces.IRawAreaCommand" />
    public class WriteRawUInt32Area : WriteRawAreaCommand<uint>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteRawUInt32Area" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="area">The area.</param>
        public WriteRawUInt32Area(uint value, MemoryAreaDetailed area) : base(value, area)
        {
        }
    }
}
