/*
 * Holds one live impedance sample for a channel. Sample stays null until a reading is assigned.
 */
using DalroVio.Audio.Common.Flexa.Helpers;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class GetLiveImpedanceOperation : BaseOperation
    {
        public int Channel { get; private set; }
        public LiveImpedanceSample Sample { get; set; }

        public GetLiveImpedanceOperation(int channel) : base()
        {
            Channel = channel;
            Sample = null;
        }
    }
}
