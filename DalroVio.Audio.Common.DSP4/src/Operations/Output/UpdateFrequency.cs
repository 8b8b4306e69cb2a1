using DalroVio.Entities;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Operations.Output
{
    /// <summary>
    /// Reply to GetFrequency. FrequencyValues is the caller's array as given, so later edits to it
    /// are visible here.
    /// </summary>
    public class UpdateFrequency : Operation
    {
        public readonly DSPChannelIdentifier Channel;

        /// <summary>
        /// Gets the frequency values
        /// </summary>
        public readonly double[] FrequencyValues;

        /// <summary>
        /// Gets the samples
        /// </summary>
        public readonly int Samples;

        /// <summary>
        /// Creates the frequency update for a channel
        /// </summary>
        public UpdateFrequency(int samples, DSPChannelIdentifier channel, double[] frequencyValues)
        {
            this.Samples = samples;
            this.Channel = channel;
            this.FrequencyValues = frequencyValues;
        }
    }
}
