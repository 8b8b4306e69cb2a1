/*
 * Operation holding a single on or off flag, set at construction through a private setter and
 * exposed through IGetOnOffParameter.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input
{
    public class GetOnOffOperation : Operation, IGetOnOffParameter
    {
        public bool OnOff { get; private set; }

        public GetOnOffOperation(bool onOff)
        {
            OnOff = onOff;
        }
    }
}
