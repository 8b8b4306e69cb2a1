/*
 * Operation holding a model string, set once in the constructor and never changed.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
    public class GetModelOperation : Operation, IGetModelParameters
    {
        public string Model { get; }

        public GetModelOperation(string model)
        {
            Model = model;
        }
    }
}
