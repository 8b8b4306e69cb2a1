using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// A generic class for the get commands
    /// </summary>
    public class BaseGetCommand : Command
    {        
        private readonly string m_CommandPath = string.Empty;

        /// <summary>
        /// Constractor of a generic base get command
        /// </summary>
        /// <param name="path">The command path</param>
        /// <param name="parameters">list </param>
        public BaseGetCommand(string path, params object[] parameters)
            : base(parameters)
        {
            // This follows the same fallback rule as BaseSetCommand. A blank path keeps the base
            // id, and a non-blank path becomes the whole id.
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
