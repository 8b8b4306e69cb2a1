/*
 * Operation that carries the common locking parameters. The collection reference is stored once
 * and returned unchanged.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.PresetLocking.KDSP
{
    public class UpdateCommonLocking : Operation
    {
        private readonly CommonLockingParametersCollection m_Parameters;
        public CommonLockingParametersCollection Parameters { get { return m_Parameters; } }

        public UpdateCommonLocking(CommonLockingParametersCollection parameters)
        {
            m_Parameters = parameters;
        }
    }
}
