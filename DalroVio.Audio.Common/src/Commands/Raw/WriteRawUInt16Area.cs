using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.Raw
{
    /// <summary>
    /// Command to write an unsigned short value to a key defined in a memory area
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command{T}" />
    /// <seealso cref="DalroVio.Audio.Common.Commands.IBaseSetCommand" />
    /// <seealso cref="DalroVio.Audio.Common.Interfaces.IRawAreaCommand" />
    public class WriteRawUInt16Area : WriteRawAreaCommand<ushort>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteRawUInt16Area" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="area">The area.</param>
        public WriteRawUInt16Area(ushort value, MemoryAreaDetailed area) : base(value, area)
        {
        }
    }
}
