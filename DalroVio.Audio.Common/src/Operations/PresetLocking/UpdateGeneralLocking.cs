/*
 * Operation that carries the general locking parameters. The same collection reference is returned
 * as was passed in.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.PresetLocking
{
    public class UpdateGeneralLocking : Operation
    {
        private readonly GeneralLockingParametersCollection m_Parameters;
        public GeneralLockingParametersCollection Parameters { get { return m_Parameters; } }

        public UpdateGeneralLocking(GeneralLockingParametersCollection parameters)
        {
            m_Parameters = parameters;
        }
    }
}
