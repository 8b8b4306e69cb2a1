using DalroVio.Entities;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.Operations.Output
{
    /// <summary>
    /// Reply to GetModuleImpedance. ModuleValues is stored as given, with no check against Samples.
    /// </summary>
    public class UpdateModuleImpedence : Operation
    {
        public readonly DSPChannelIdentifier Channel;

        /// <summary>
        /// Gets the module impedence
        /// </summary>
        public readonly double[] ModuleValues;

        /// <summary>
        /// Gets the samples
        /// </summary>
        public readonly int Samples;

        /// <summary>
        /// Creates the module impedence update for a channel
        /// </summary>
        public UpdateModuleImpedence(int samples, DSPChannelIdentifier channel, double[] moduleValues)
        {
            this.Samples = samples;
            this.Channel = channel;
            this.ModuleValues = moduleValues;
        }
    }
}
