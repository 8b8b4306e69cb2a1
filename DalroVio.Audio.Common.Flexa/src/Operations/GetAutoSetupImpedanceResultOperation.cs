/*
 * Holds one channel's auto-setup impedance curve as parallel lists of frequency, magnitude and
 * phase. The constructor keeps the list references it is given, so later changes the caller makes
 * to those lists show through here.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetAutoSetupImpedanceResultOperation : BaseOperation
    {
        public int Channel { get; private set; }
        public IList<double> Frequencies { get; private set; }

        public IList<double> Magnitudes { get; private set; }
        public IList<double> Phases { get; private set; }

        public GetAutoSetupImpedanceResultOperation(int channel, IList<double> magnitudes, IList<double> phases, IList<double> frequencies) : base()
        {
            Magnitudes = magnitudes;
            Phases = phases;
            Frequencies = frequencies;
            Channel = channel;
        }
    }
}
