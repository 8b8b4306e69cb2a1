using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to retrieve a block of values
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command" />
    public class ReadSubAreasValuesCommand : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadSubAreasValuesCommand" /> class.
        /// </summary>
        /// <param name="blockIds">The block ids.</param>
        public ReadSubAreasValuesCommand(params string[] blockIds)
        {
            // The params array is stored as passed. A call with no ids yields an empty array, and
            // the ids are not part of CommandId.
            BlockIds = blockIds;
        }

        /// <summary>
        /// Gets the block ids.
        /// </summary>
        /// <value>
        /// The block ids.
        /// </value>
        public string[] BlockIds { get; private set; }
    }
}
