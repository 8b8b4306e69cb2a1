/*
 * Wraps an attenuation parameters message as an Operation. Every property reads through to the
 * message each time it is accessed, so a null message fails on the first read, not at
 * construction.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
    public class GetAttenuationOperation : Operation, IGetAttenuationParameters
    {
        readonly IGetAttenuationParameters _message;

        public int Channels => _message.Channels;

        public double[] Attenuation => _message.Attenuation;

        public GetAttenuationOperation(IGetAttenuationParameters message)
        {
            _message = message;
        }
    }
}
