using System.Collections.Generic;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.Raw
{
    /// <summary>
    /// Command to retrieve keys defined in a memory area
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command" />
    /// <seealso cref="DalroVio.Audio.Common.Interfaces.IRawAreaCommand" />
    public class ReadRawAreaCommand : Command, IRawAreaCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadRawAreaCommand" /> class.
        /// </summary>
        /// <param name="areas">The areas.</param>
        /// <exception cref="System.ArgumentException">At least one area should be specified</exception>
        public ReadRawAreaCommand(params MemoryAreaDetailed[] areas)
        {
            // An empty area list throws ArgumentException. The check guarantees that Areas[0]
            // exists for the IRawAreaCommand view. A null array throws on the Length access
            // instead.
            if (areas.Length == 0)
            {
                throw new System.ArgumentException("At least one area should be specified", nameof(areas));
            }

            Areas = areas;
        }

        /// <summary>
        /// The memory areas to operate on. Will only return responses of the first area.
        /// </summary>
        MemoryAreaDetailed IRawAreaCommand.Area => Areas[0];
        /// <summary>
        /// The memory areas holding the requested keys
        /// </summary>
        /// <value>The areas.</value>
        public IReadOnlyList<MemoryAreaDetailed> Areas { get; }
    }
}
