/*
 * Provides the shared descriptor for the parametric filter frequency, inheriting from
 * FrequencyStateDescriptor; ParmetricFrequencyStateDescriptor is a separate class with its own
 * strings and its own instance.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the parametric filter frequency
    /// </summary>
    public sealed class ParametricFrequencyStateDescriptor : FrequencyStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ParametricFrequencyStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so only Instancer can construct it.
        /// </summary>
        private ParametricFrequencyStateDescriptor() { }
        /// <summary>
        /// The runtime runs this initializer once, so every caller gets the same object.
        /// </summary>
        private static class Instancer { internal static readonly ParametricFrequencyStateDescriptor _Instance = new ParametricFrequencyStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Parametric filter frequency"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text, the same on every read.
            get { return "The parametric filter frequency"; }
        }
    }
}
