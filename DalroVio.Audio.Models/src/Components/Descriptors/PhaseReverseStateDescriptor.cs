/*
 * Supplies the shared descriptor for channel phase reverse, a boolean state via
 * BooleanStateDescriptor with a fixed name and description.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the phase reverse feature
    /// </summary>
    public sealed class PhaseReverseStateDescriptor : BooleanStateDescriptor
    #region Singleton Instancer

    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PhaseReverseStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so only Instancer constructs it.
        /// </summary>
        private PhaseReverseStateDescriptor() { }
        /// <summary>
        /// Set once by the runtime, so Instance always returns the same object.
        /// </summary>
        private static class Instancer { internal static readonly PhaseReverseStateDescriptor _Instance = new PhaseReverseStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Phase reverse"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text returned unchanged on each read.
            get { return "Channel phase reverse activation and status"; }
        }
    }
}
