/*
 * Supplies the single descriptor for the power reading as a numeric state through
 * NumericalStateDescriptor, with a fixed name and description.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the power value
    /// </summary>
    public sealed class PowerStateDescriptor : NumericalStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PowerStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so only Instancer creates it.
        /// </summary>
        private PowerStateDescriptor() { }
        /// <summary>
        /// The runtime runs this once, so all callers share one object.
        /// </summary>
        private static class Instancer { internal static readonly PowerStateDescriptor _Instance = new PowerStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Power"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text, identical on every read.
            get { return "The value identifies the current power reading"; }
        }
    }
}
