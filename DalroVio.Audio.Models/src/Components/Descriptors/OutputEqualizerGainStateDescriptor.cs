/*
 * Provides the shared descriptor for output equalizer gain, taking its behavior from
 * GainStateDescriptor, the same base as the parametric filter gain descriptor.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the output equalizer gain
    /// </summary>
    public sealed class OutputEqualizerGainStateDescriptor : DalroVio.Audio.Components.Descriptors.GainStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OutputEqualizerGainStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so only Instancer builds it.
        /// </summary>
        private OutputEqualizerGainStateDescriptor() { }
        /// <summary>
        /// The runtime runs this once, so all callers share one object.
        /// </summary>
        private static class Instancer { internal static readonly OutputEqualizerGainStateDescriptor _Instance = new OutputEqualizerGainStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Output equalizer gain"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant short text, returned on every read.
            get { return "DSP Output EQ gain"; }
        }
    }
}
