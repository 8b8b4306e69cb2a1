using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.Raw
{
    /// <summary>
    /// Command to write a float[] value to a key defined in a memory area
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command{T}" />
    /// <seealso cref="DalroVio.Audio.Common.Commands.IBaseSetCommand" />
    /// <seealso cref="DalroVio.Audio.Common.Interfaces.IRawAreaCommand" />
    public class WriteRawFloatArrayArea : WriteRawAreaCommand<float[]>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteRawFloatArrayArea" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="area">The area.</param>
        public WriteRawFloatArrayArea(float[] value, MemoryAreaDetailed area) : base(value, area)
        {
        }
    }
}
