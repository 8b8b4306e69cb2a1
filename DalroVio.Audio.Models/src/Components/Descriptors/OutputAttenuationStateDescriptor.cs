/*
 * Provides the shared descriptor for channel output attenuation, taking its value handling from
 * AttenuationStateDescriptor and overriding only the two text properties.
 */
namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the output attenuation
    /// </summary>
    public sealed class OutputAttenuationStateDescriptor : DalroVio.Audio.Components.Descriptors.AttenuationStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static OutputAttenuationStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; Instancer creates the only instance.
        /// </summary>
        private OutputAttenuationStateDescriptor() { }
        /// <summary>
        /// Initialized once by the runtime, so every Instance read returns this object.
        /// </summary>
        private static class Instancer { internal static readonly OutputAttenuationStateDescriptor _Instance = new OutputAttenuationStateDescriptor(); }

    #endregion // Singleton Instancer
       
        /// <inherited />
        public override string Name
        {
            get { return "Output attenuation"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text, the same for every caller.
            get { return "Channel output attenuation"; }
        }

    }
}
