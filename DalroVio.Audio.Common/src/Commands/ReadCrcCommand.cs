using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to retrieve a block crc
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command" />
    public class ReadCrcCommand : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadCrcCommand" /> class.
        /// </summary>
        /// <param name="blockIds">The block ids.</param>
        public ReadCrcCommand(params string[] blockIds)
        {
            // The params array is stored as passed. A call with no ids gives an empty array, and
            // the class does not override CommandId, so the ids do not distinguish instances.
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
