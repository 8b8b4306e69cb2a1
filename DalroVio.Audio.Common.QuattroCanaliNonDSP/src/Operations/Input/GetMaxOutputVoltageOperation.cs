/*
 * Wraps a max output voltage parameters message. Channels and the per-channel voltage array are
 * read from the message on every access, not copied.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input
{
    public class GetMaxOutputVoltageOperation : Operation, IGetMaxOutputVoltageParameters
    {
        readonly IGetMaxOutputVoltageParameters _message;

        public int Channels => _message.Channels;
        public double[] MaxOutputVoltage => _message.MaxOutputVoltage;

        public GetMaxOutputVoltageOperation(IGetMaxOutputVoltageParameters message)
        {
            _message = message;
        }
    }
}
