/*
 * Operation holding a single call status flag, set at construction through a private setter.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input
{
    public class GetCallStatusOperation : Operation
    {
        public bool Status { get; private set; }

        public GetCallStatusOperation(bool status)
        {
            Status = status;
        }
    }
}
