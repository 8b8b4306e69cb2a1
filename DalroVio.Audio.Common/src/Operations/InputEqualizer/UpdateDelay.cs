/*
 * Operation that carries one delay value for one DSP channel. Its private setters mean only the
 * constructor assigns them.
 */
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.InputEqualizer
{
    public class UpdateDelay : Operation
    {
        public double Delay { get; private set; }
        public DSPChannelIdentifier Channel { get; private set; }
        public UpdateDelay(DSPChannelIdentifier channel, double delay)
        {
            Channel = channel;
            Delay = delay;
        }
    }
}
