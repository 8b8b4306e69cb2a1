/*
 * Supplies the single descriptor for enabling the parametric filter as a boolean state through
 * BooleanStateDescriptor, with only its name and description set here.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the parametric filter enabling
    /// </summary>
    public sealed class ParametricEnableStateDescriptor : BooleanStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ParametricEnableStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor leaves Instance as the only entry point.
        /// </summary>
        private ParametricEnableStateDescriptor() { }
        /// <summary>
        /// Created once when the runtime initializes Instancer.
        /// </summary>
        private static class Instancer { internal static readonly ParametricEnableStateDescriptor _Instance = new ParametricEnableStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Parametric filter enabling"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text returned unchanged on every read.
            get { return "The parametric filter enabling"; }
        }
    }
}
