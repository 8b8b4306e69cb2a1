using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Common.DSP4.Commands.Output.Channel.LiveImpedance
{
    /// <summary>
    /// Reads the live impedance curve of one output channel: first the number of samples the
    /// board holds, then the frequency, magnitude, phase and variance arrays of that many samples.
    /// The aggregated reply carries all five updates, and the DSP4 entity hands it to the
    /// channel's live impedance controller as a whole.
    /// </summary>
    public class GetChannelLiveImpedance : AggregatedCommand
    {
        /// <summary>
        /// Output channel, 0 to 3, as the channel's index on the board.
        /// </summary>
        public int Channel { get; private set; }

        public GetChannelLiveImpedance(int channel) :
            base(new GetLiveImpedanceSampleCount((DSPChannelIdentifier)channel))
        {
            Channel = channel;
        }

        /// <summary>
        /// Once the sample count is known, the four arrays of that length are read.
        /// </summary>
        protected override void OnInnerCommandSucceeded(Command command, Operation operation)
        {
            if (operation is UpdateLiveImpedanceNumberOfSamples count)
            {
                var channel = (DSPChannelIdentifier)Channel;
                Add(new GetLiveImpedanceFrequencyArray(count.Samples, channel));
                Add(new GetLiveImpedanceModuleArray(count.Samples, channel));
                Add(new GetLiveImpedancePhaseArray(count.Samples, channel));
                Add(new GetLiveImpedanceVarianceArray(count.Samples, channel));
            }
        }
    }
}
