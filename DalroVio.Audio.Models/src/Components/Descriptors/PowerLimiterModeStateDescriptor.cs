/*
 * Provides the single descriptor for the power limiter mode as an enumerable state via
 * EnumerableStateDescriptor; this class fixes only its name and description.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the power limiter mode value
    /// </summary>
    public sealed class PowerLimiterModeStateDescriptor : EnumerableStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PowerLimiterModeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so only Instancer can build it.
        /// </summary>
        private PowerLimiterModeStateDescriptor() { }
        /// <summary>
        /// The runtime runs this initializer once, so every Instance read yields this object.
        /// </summary>
        private static class Instancer { internal static readonly PowerLimiterModeStateDescriptor _Instance = new PowerLimiterModeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Power limiter mode"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text, the same for every caller.
            get { return "The value identifies the current power limiter mode"; }
        }
    }
}
