/*
 * Holds a channel's load impedance curve as three parallel lists, which are created empty and
 * filled in place. NominalResistance can be set only in an object initializer.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetLoadImpedanceOperation : BaseOperation
    {
        public uint Channel { get; }

        public List<double> Frequencies { get; }

        public List<double> Magnitudes { get; }

        public double NominalResistance { get; init; }

        public List<double> Phases { get; } 

        public GetLoadImpedanceOperation(uint channel) : base()
        {
            Channel = channel;
            Frequencies = new List<double>();
            Magnitudes = new List<double>();
            Phases = new List<double>();
        }
    }
}
