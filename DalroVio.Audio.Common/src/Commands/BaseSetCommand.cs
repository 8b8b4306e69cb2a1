using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// A generic Class for the set commands
    /// </summary>
    /// <typeparam name="T">value type</typeparam>
    public class BaseSetCommand<T> : Command<T>, IBaseSetCommand
    {        
        private readonly string m_CommandPath = string.Empty;

        /// <summary>
        /// Return a common value object 
        /// </summary>
        /// <returns>A common value object </returns>
        object IBaseSetCommand.Value {
            // This exposes the typed Value as object, so code can read any set command's value
            // through IBaseSetCommand without knowing T.
            get { return base.Value; }
        }

        /// <summary>
        /// Constructor of a generic base set command
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="path">The command path</param>
        /// <param name="parameters">list </param>
        public BaseSetCommand(T value, string path, params object[] parameters)
            : base(value, parameters)
        {
            // The base id is the fallback. A path that is null, empty or whitespace keeps it, and
            // any other path replaces the id entirely rather than being appended.
            m_CommandPath = base.CommandId;
            if (!string.IsNullOrWhiteSpace(path))
            {
                m_CommandPath = path;
            }
        }

        /// <inheritdoc />
        public override string CommandId
        {
            get { return m_CommandPath; }
        }
    }
}
