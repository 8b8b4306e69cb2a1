/*
 * Requests module impedance samples; the sample count and channel go unchanged to
 * ReadSampleCommand.
 */
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands
{
    public class GetModuleImpedance : ReadSampleCommand
    {
        public GetModuleImpedance(int samples, DSPChannelIdentifier channel)
            : base(samples, channel)
        {

        }
    }
}
