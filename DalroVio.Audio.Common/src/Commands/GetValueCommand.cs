using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to register for a single device property
    /// </summary>
    public class GetValueCommand : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetValueCommand" /> class.
        /// </summary>
        /// <param name="valueId">The value identifier.</param>
        public GetValueCommand(string valueId)
        {
            // ValueId is the whole CommandId, so two GetValueCommand instances with the same value
            // id are indistinguishable by id.
            ValueId = valueId;
        }

        /// <inheritdoc />
        public override string CommandId => ValueId;

        /// <summary>
        /// Gets the value identifier.
        /// </summary>
        /// <value>
        /// The value identifier.
        /// </value>
        public string ValueId { get; }

        /// <summary>
        /// The newer name of ValueId.
        /// </summary>
        public string Key => ValueId;
    }
}
