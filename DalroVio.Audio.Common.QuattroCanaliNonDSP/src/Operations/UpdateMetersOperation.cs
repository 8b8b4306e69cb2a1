/*
 * Wraps a meters parameters message. Channels and each per-channel array of output voltage,
 * current, power and gain reduction values are read from the message on every access, so nothing
 * is copied and a null message fails on the first read.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
    public class UpdateMetersOperation : Operation, IMetersParameters
    {
        readonly IMetersParameters _message;

        public int Channels => _message.Channels;
        public double[] VOut => _message.VOut;
        public double[] VOutRMS => _message.VOutRMS;
        public double[] IOut => _message.IOut;
        public double[] IOutRMS => _message.IOutRMS;
        public double[] POut => _message.POut;
        public double[] POutMean => _message.POutMean;
        public double[] GainReduction => _message.GainReduction;

        public UpdateMetersOperation(IMetersParameters message)
        {
            _message = message;
        }
    }
}
