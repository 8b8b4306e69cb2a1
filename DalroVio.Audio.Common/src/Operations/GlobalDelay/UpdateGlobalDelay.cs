/*
 * Carries a delay value for one DSP channel as an operation. The constructor stores both values
 * unchecked, and they cannot change afterwards.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.GlobalDelay
{
    public class UpdateGlobalDelay : Operation
    {
        public DSPChannelIdentifier Channel { get; private set; }
        public double Delay { get; private set; }

        public UpdateGlobalDelay(DSPChannelIdentifier channel, double delay)
        {
            Channel = channel;
            Delay = delay;
        }
    }
}
