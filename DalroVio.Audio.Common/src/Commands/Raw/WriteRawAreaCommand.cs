using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.Raw
{
    /// <summary>
    /// Command to write a single raw value to a key defined in a memory area
    /// </summary>
    /// <typeparam name="T">The type of the object to write</typeparam>
    /// <seealso cref="DalroVio.Entities.Command{T}" />
    /// <seealso cref="DalroVio.Audio.Common.Commands.IBaseSetCommand" />
    /// <seealso cref="DalroVio.Audio.Common.Interfaces.IRawAreaCommand" />
    public abstract class WriteRawAreaCommand<T> : Command<T>, IBaseSetCommand, IRawAreaCommand
    {
        /// <summary>
        /// Gets the value object to send.
        /// </summary>
        /// <returns>A common value object </returns>
        object IBaseSetCommand.Value => base.Value;

        /// <summary>
        /// Gets the area to operate on
        /// </summary>
        public MemoryAreaDetailed Area { get; }

        /// <summary>
        /// Constructor of a generic raw area write command
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="area">The area to operate on</param>
        public WriteRawAreaCommand(T value, MemoryAreaDetailed area)
        {
            // The value goes through the base Value property rather than through a base
            // constructor. The IBaseSetCommand.Value view boxes it as object, so null is possible
            // for reference types.
            base.Value = value;
            Area = area;
        }
    }
}
