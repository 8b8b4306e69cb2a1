/*
 * Requests phase impedance samples; the sample count and channel pass unchanged to
 * ReadSampleCommand.
 */
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Commands.Output
{
    public class GetPhaseImpedence : ReadSampleCommand
    {
        public GetPhaseImpedence(int samples, DSPChannelIdentifier channel)
            : base(samples, channel)
        {

        }
    }
}
