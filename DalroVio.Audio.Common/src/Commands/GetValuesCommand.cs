using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to register for multiple device properties
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command" />
    public class GetValuesCommand : Command
    {
        /// <summary>
        /// Gets the value ids.
        /// </summary>
        /// <value>
        /// The value ids.
        /// </value>
        public string[] ValueIds { get; }

        /// <summary>
        /// The newer name of ValueIds.
        /// </summary>
        public string[] Keys => ValueIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetValuesCommand" /> class.
        /// </summary>
        /// <param name="valueIds">The value ids.</param>
        public GetValuesCommand(params string[] valueIds)
        {
            // The params array is stored as passed. A call with no arguments gives an empty array,
            // not null.
            ValueIds = valueIds;
        }
    }
}
