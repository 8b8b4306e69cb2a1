using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.Raw
{
    /// <summary>
    /// Command to write a bool value to a key defined in a memory area
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command{T}" />
    /// <seealso cref="DalroVio.Audio.Common.Commands.IBaseSetCommand" />
    /// <seealso cref="DalroVio.Audio.Common.Interfaces.IRawAreaCommand" />
    public class WriteRawBoolArea : WriteRawAreaCommand<bool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteRawBoolArea" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="area">The area.</param>
        public WriteRawBoolArea(bool value, MemoryAreaDetailed area) : base(value, area)
        {
        }
    }
}
