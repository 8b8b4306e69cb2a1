using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    /// <summary>
    /// Base volatile command type for updating device values.
    /// Volatile means the value set must not be stored in device's configuration memory after execution.
    /// </summary>
    public abstract class BaseVolatileSetCommand : Command
    {
        /// <summary>
        /// This is only a marker base. Persistence rules are decided where the command is handled.
        /// </summary>
        protected BaseVolatileSetCommand()
        {
        }
    }
}
