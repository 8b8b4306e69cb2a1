using DalroVio.Entities;

namespace DalroVio.Audio.Common.Adau.Operations
{
    /// <summary>
    /// Base <see cref="Operation"/> for addressable Audio entities.
    /// </summary>
    public class BaseOperation : Operation
    {
        /// <summary>
        /// Gets the ModuleId, i.e. the address of the addressable Audio entity.
        /// </summary>
        public uint ModuleId { get; private set; }
        /// <summary>
        /// Constructor for <see cref="BaseOperation"/> using Id.
        /// </summary>
        /// <param name="id">Module Id.</param>
        public BaseOperation(uint id)
        {
            // A ModuleId of 0 is used by operations that are not tied to one module.
            ModuleId = id;
        }
    }
}
