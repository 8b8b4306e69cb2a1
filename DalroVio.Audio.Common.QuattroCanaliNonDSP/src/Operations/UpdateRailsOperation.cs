/*
 * Wraps a rails values parameters message. The six minimum and maximum values are read from the
 * message each time they are accessed, so nothing is copied and a null message fails on the first
 * read.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations
{
    public class UpdateRailsOperation : Operation, IRailsValuesParameters
    {
        readonly IRailsValuesParameters _message;

        public double RailPMin => _message.RailPMin;
        public double RailPMax => _message.RailPMax;
        public double RailNMin => _message.RailNMin;
        public double RailNMax => _message.RailNMax;
        public double DiffMin => _message.DiffMin;
        public double DiffMax => _message.DiffMax;

        public UpdateRailsOperation(IRailsValuesParameters message)
        {
            _message = message;
        }
    }
}
