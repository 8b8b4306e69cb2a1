using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.PresetLocking
{
    /// <summary>
    /// Set command for general preset locking
    /// </summary>
    public class SetGeneralLocking : Command
    {
        private readonly GeneralLockingParametersCollection m_Parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetGeneralLocking"/> class.
        /// </summary>
        /// <param name="parameters">The general locking parameters.</param>
        public SetGeneralLocking(GeneralLockingParametersCollection parameters)
        {
            // The collection is stored by reference with no null check, and it is not part of
            // CommandId. Two general locking sets share one id.
            m_Parameters = parameters;
        }

        /// <summary>
        /// Gets the general locking parameters.
        /// </summary>
        /// <value>
        /// The general locking parameters.
        /// </value>
        public GeneralLockingParametersCollection Parameters
        {
            get { return m_Parameters; }
        }
    }
}
