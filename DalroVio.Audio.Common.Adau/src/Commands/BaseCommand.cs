using DalroVio.Entities;

namespace DalroVio.Audio.Common.Adau.Commands
{
    /// <summary>
    /// Base class for addressable <see cref="Command"/>s.
    /// </summary>
    public class BaseCommand : Command
    {
        /// <summary>
        /// Gets the ModuleId, i.e. the address of the addressable Audio entity.
        /// </summary>
        public uint ModuleId { get; private set; }
        /// <summary>
        /// Gets the command Id, using ModuleId.
        /// </summary>
        public override string CommandId
        {
            get
            {
                // The id combines the type name with the module, so commands of the same type for
                // different modules get distinct ids.
                return GetType()?.ToString() + "_" + ModuleId.ToString();
            }
        }
        /// <summary>
        /// Constructor for <see cref="BaseCommand"/> using Id.
        /// </summary>
        /// <param name="moduleId">Module Id.</param>
        public BaseCommand(uint moduleId)
        {
            ModuleId = moduleId;
        }
    }
}
