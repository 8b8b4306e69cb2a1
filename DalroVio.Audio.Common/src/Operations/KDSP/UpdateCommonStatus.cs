/*
 * Operation that carries common DSP parameters. The collection passed in is stored as the same
 * reference, not a copy.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.KDSP
{
    public class UpdateCommonStatus : Operation
    {
        private readonly CommonParametersCollection m_Parameters;
        public CommonParametersCollection Parameters { get { return m_Parameters; } }

        public UpdateCommonStatus(CommonParametersCollection parameters)
        {
            m_Parameters = parameters;
        }
    }
}
