/*
 * Provides one shared descriptor for the pre-output equalizer gain state, built on
 * GainStateDescriptor.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class PreOutputEqualizerStateDescriptor : GainStateDescriptor
    {
        public static PreOutputEqualizerStateDescriptor Instance => Instancer._Instance;
        public override string Name => "Pre Output equalizer gain";
        public override string Description => "DSP Pre Output EQ gain";
        private PreOutputEqualizerStateDescriptor()
        {
        }

        /// <summary>
        /// With the private constructor, this holder makes Instance always return the same object,
        /// created once during the holder's thread-safe type initialization.
        /// </summary>
        private static class Instancer
        {
            internal static readonly PreOutputEqualizerStateDescriptor _Instance =
                new PreOutputEqualizerStateDescriptor();
        }
    }
}
