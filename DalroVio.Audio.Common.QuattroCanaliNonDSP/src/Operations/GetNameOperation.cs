/*
 * Operation holding a name string, set once in the constructor and stored as given.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
    public class GetNameOperation : Operation, IGetNameParameters
    {
        public string Name { get; }

        public GetNameOperation(string name)
        {
            Name = name;
        }
    }
}
