/*
 * Provides a shared FrequencyStateDescriptor subclass whose Name and Description use the
 * "Parmetric filter frequency" wording, kept as a type and instance of its own apart from
 * ParametricFrequencyStateDescriptor.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the parmetric filter frequency
    /// </summary>
    public sealed class ParmetricFrequencyStateDescriptor : FrequencyStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ParmetricFrequencyStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so only Instancer can create it.
        /// </summary>
        private ParmetricFrequencyStateDescriptor() { }
        /// <summary>
        /// Initialized once by the runtime; Instance returns this object every time.
        /// </summary>
        private static class Instancer { internal static readonly ParmetricFrequencyStateDescriptor _Instance = new ParmetricFrequencyStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Parmetric filter frequency"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text.
            get { return "The parmetric filter frequency"; }
        }
    }
}
