/*
 * Operation that carries a KAESOP parameter collection, set once in the constructor.
 */
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.KAESOP
{
    public class UpdateParameters : Operation
    {
        public KAESOPParametersCollection Parameters { get; private set; }

        public UpdateParameters(KAESOPParametersCollection parameters)
        {
            Parameters = parameters;
        }
    }
}
