using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.Raw
{
    /// <summary>
    /// Command to write an short value to a key defined in a memory area
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command{T}" />
    /// <seealso cref="DalroVio.Audio.Common.Commands.IBaseSetCommand" />
    /// <seealso cref="DalroVio.Audio.Common.Interfaces.IRawAreaCommand" />
    public class WriteRawInt16Area : WriteRawAreaCommand<short>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteRawInt16Area" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="area">The area.</param>
        public WriteRawInt16Area(short value, MemoryAreaDetailed area) : base(value, area)
        {
        }
    }
}
