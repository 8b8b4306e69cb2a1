/*
 * Supplies the shared descriptor for the power limiter on/off value as a boolean state through
 * BooleanStateDescriptor, with only a fixed name and description added here.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the power limiter enable value
    /// </summary>
    public sealed class PowerLimiterEnableStateDescriptor : BooleanStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PowerLimiterEnableStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; Instance is the only access point.
        /// </summary>
        private PowerLimiterEnableStateDescriptor() { }
        /// <summary>
        /// Created once by the runtime and shared by all callers.
        /// </summary>
        private static class Instancer { internal static readonly PowerLimiterEnableStateDescriptor _Instance = new PowerLimiterEnableStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Power limiter enable"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text returned on each read.
            get { return "The value represents the enabling state of the power limiter"; }
        }
    }
}
