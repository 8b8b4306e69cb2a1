/*
 * Holds the single descriptor for the power limiter attack time as a numeric state via
 * NumericalStateDescriptor, contributing only its name and description.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the power limiter attack time value
    /// </summary>
    public sealed class PowerLimiterAttackTimeStateDescriptor : NumericalStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PowerLimiterAttackTimeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so outside code cannot create a second instance.
        /// </summary>
        private PowerLimiterAttackTimeStateDescriptor() { }
        /// <summary>
        /// Runtime type initialization sets this once, and Instance returns it to every caller.
        /// </summary>
        private static class Instancer { internal static readonly PowerLimiterAttackTimeStateDescriptor _Instance = new PowerLimiterAttackTimeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Power limiter attack time"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text, identical on every read.
            get { return "The value represents the attack time of the power limiter"; }
        }
    }
}
