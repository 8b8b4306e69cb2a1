/*
 * Supplies the single descriptor for the output equalizer delay, inheriting delay-value handling
 * from DelayStateDescriptor and overriding only its Name and Description strings.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the output equalizer delay
    /// </summary>
    public sealed class OutputEqualizerDelayStateDescriptor : DalroVio.Audio.Components.Descriptors.DelayStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OutputEqualizerDelayStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor, so no second instance can be made outside this class.
        /// </summary>
        private OutputEqualizerDelayStateDescriptor() { }
        /// <summary>
        /// Initialized once by the runtime; Instance hands out this same object.
        /// </summary>
        private static class Instancer { internal static readonly OutputEqualizerDelayStateDescriptor _Instance = new OutputEqualizerDelayStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Output equalizer delay"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text, the same on every read.
            get { return "The value represents the output equalizer delay in the audio processing"; }
        }
    }
}
