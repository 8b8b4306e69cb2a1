using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.Raw
{
    /// <summary>
    /// Command to write a string value to a key defined in a memory area
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command{T}" />
    /// <seealso cref="DalroVio.Audio.Common.Commands.IBaseSetCommand" />
    /// <seealso cref="DalroVio.Audio.Common.Interfaces.IRawAreaCommand" />
    public class WriteRawStringArea : WriteRawAreaCommand<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteRawStringArea" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="area">The area.</param>
        public WriteRawStringArea(string value, MemoryAreaDetailed area) : base(value, area)
        {
        }
    }
}
