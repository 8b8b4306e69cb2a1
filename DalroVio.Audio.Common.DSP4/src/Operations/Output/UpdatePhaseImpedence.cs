using DalroVio.Entities;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Operations.Output
{
    /// <summary>
    /// Reply to GetPhaseImpedence. PhaseImpedence is stored as given, with no check against
    /// Samples.
    /// </summary>
    public class UpdatePhaseImpedence : Operation
    {
        public readonly DSPChannelIdentifier Channel;

        /// <summary>
        /// Gets the phase impedence
        /// </summary>
        public readonly double[] PhaseImpedence;

        /// <summary>
        /// Gets the samples
        /// </summary>
        public readonly int Samples;

        /// <summary>
        /// Creates the phase impedence update for a channel
        /// </summary>
        public UpdatePhaseImpedence(int samples, DSPChannelIdentifier channel, double[] phaseImpedence)
        {
            this.Samples = samples;
            this.Channel = channel;
            this.PhaseImpedence = phaseImpedence;
        }
    }
}
