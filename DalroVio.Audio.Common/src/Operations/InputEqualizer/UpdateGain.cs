/*
 * Carries a gain value for one DSP channel as an operation. The constructor stores both values
 * unchecked, and no setter is public.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.InputEqualizer
{
    public class UpdateGain : Operation
    {
        public double Gain { get; private set; }

        public DSPChannelIdentifier Channel { get; private set; }

        public UpdateGain(DSPChannelIdentifier channel, double gain)
        {
            Channel = channel;
            Gain = gain;
        }
    }
}
