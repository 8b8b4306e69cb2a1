/*
 * Requests frequency samples; the sample count and channel go unchanged to the ReadSampleCommand
 * base.
 */
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.Output
{
    public class GetFrequency : ReadSampleCommand
    {
        public GetFrequency(int samples, DSPChannelIdentifier channel) : base(samples, channel)
        {

        }
        
    }
}
