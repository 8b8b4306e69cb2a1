using DalroVio.Entities;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.DSP4.ParameterClasses;

namespace DalroVio.Audio.Common.DSP4.Operations.Output
{
    /// <summary>
    /// Reply to GetNumberOfSamplesAndSpare. Samples sets the length of the three array reads that
    /// follow in GetOutputImpedence.
    /// </summary>
    public class UpdateNumberOfSamplesAndSpare : Operation
    {
        /// <summary>
        /// The kdsp channel
        /// </summary>
        public readonly DSPChannelIdentifier Channel;

        /// <summary>
        /// The number of samples
        /// </summary>
        public readonly int Samples;

        /// <summary>
        /// The spare values for each channel
        /// </summary>
        public readonly byte[] Spare;      

        /// <summary>
        /// Creates the update with channel, samples and spare
        /// </summary>
        public UpdateNumberOfSamplesAndSpare(DSPChannelIdentifier channel, int samples, byte[] spare)
        {
            this.Samples = samples;
            this.Channel = channel;
            this.Spare = spare;
        }                 
    }
}
