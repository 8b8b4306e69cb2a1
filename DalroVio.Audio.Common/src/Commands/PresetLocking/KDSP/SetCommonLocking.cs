using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.PresetLocking.KDSP
{
    /// <summary>
    /// Set command for common to all channels preset locking
    /// </summary>
    public class SetCommonLocking : DSPCommand
    {
        private readonly CommonLockingParametersCollection m_Parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetCommonLocking"/> class.
        /// </summary>
        /// <param name="parameters">The locking parameters.</param>
        public SetCommonLocking(CommonLockingParametersCollection parameters)
        {
            // The parameters are kept by reference, with no null check. CommandId is not
            // overridden, so every common locking set shares the base id.
            m_Parameters = parameters;
        }

        /// <summary>
        /// Gets the common channel locking parameters.
        /// </summary>
        /// <value>
        /// The common channel locking parameters.
        /// </value>
        public CommonLockingParametersCollection Parameters
        {
            get { return m_Parameters; }
        }
    }
}
